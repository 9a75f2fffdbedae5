using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clear engine and the game's statics as at launch.
/// </summary>
public abstract class GameTest
{
    static readonly Dictionary<FieldInfo, object> launch = typeof(Global).GetFields().ToDictionary(f => f, f => f.GetValue(null));

    protected GameTest()
    {
        EngineHost.Reset();
        foreach (var field in launch)
        {
            field.Key.SetValue(null, field.Value);
        }
        Data.weaponList.Clear();
        Data.levelMap.Clear();
        RiseSdk.Instance.Calls.Clear();
        typeof(RiseSdkListener).GetField("GetRewardAdSuccessEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}
