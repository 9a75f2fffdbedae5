using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clear engine and the game's statics as at launch.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        typeof(Global).TypeInitializer.Invoke(null, null);
        Data.weaponList.Clear();
        Data.levelMap.Clear();
        RiseSdk.Instance.Calls.Clear();
        typeof(RiseSdkListener).GetField("GetRewardAdSuccessEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}
