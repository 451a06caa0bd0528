using UnityEngine;

/// <summary>
/// Arrow under a button or screen that the tutorial shows to point at it.
/// </summary>
public class TutorialArrow : MonoBehaviour
{
}
