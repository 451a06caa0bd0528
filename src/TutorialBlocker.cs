using UnityEngine;

/// <summary>
/// Full-screen input blocker under the UI camera; the tutorial turns it on while it points at a
/// button.
/// </summary>
public class TutorialBlocker : MonoBehaviour
{
}
