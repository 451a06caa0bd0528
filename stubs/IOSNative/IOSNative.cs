// Stand-in for Stan's iOS Native plug-in: its result type, and Game Center, which has no sign-in
// service here, so Init only logs.
using UnityEngine;

public class ISN_Result
{
    public bool IsSucceeded { get; private set; }

    public ISN_Result(bool isResultSucceeded) { IsSucceeded = isResultSucceeded; }

    public override string ToString() { return "ISN_Result(" + IsSucceeded + ")"; }
}

public static class GameCenterManager
{
    public static void Init() { Debug.Log("GameCenterManager Init (no sign-in service)"); }
}
