/*
 * Binds Singleton to its own type, so the count is of SingletonAds components.
 */
using UnityEngine;

public class SingletonAds : Singleton<SingletonAds>
{
}
