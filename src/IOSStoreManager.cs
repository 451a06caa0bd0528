/*
 * Component with no fields or methods of its own.
 */
using UnityEngine;
using UniRx;

public class IOSStoreManager : MonoBehaviour {
}
