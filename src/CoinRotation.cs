/*
 * Gives the coin a random starting yaw, then spins it about local Y one full turn per second.
 */
using UnityEngine;
using ScottGarland;
using UniRx;
using RxTween;

public class CoinRotation : MonoBehaviour
{
    void Start()
    {
        transform.localRotation = Quaternion.Euler(0, (float)MTRandom.Default.NextDouble() *360f, 0);
    }

    void Update()
    {
        transform.localRotation *= Quaternion.Euler(0, 360f * Time.deltaTime, 0);
    }
}
