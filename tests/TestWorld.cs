using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: NoGameException]

// Fails a test in which the game logged an exception.
[AttributeUsage(AttributeTargets.Assembly)]
public class NoGameExceptionAttribute : Xunit.Sdk.BeforeAfterTestAttribute
{
    public override void After(MethodInfo methodUnderTest)
    {
        List<string> thrown = TestWorld.Log.FindAll(line => line.StartsWith("Exception: "));
        TestWorld.Log.Clear();
        Assert.True(thrown.Count == 0, string.Join("\n", thrown));
    }
}

// Sets the engine stand-in up for one test: fresh prefs, fresh game singletons, a scene built anew.
public static class TestWorld
{
    public static readonly List<string> Log = new List<string>();

    static TestWorld()
    {
        Application.logMessageReceived += (message, stack, type) => Log.Add(type + ": " + message);
    }

    // Builds a scene with the given builder (objects wake when it returns), as a scene load does.
    public static void Load(Action build)
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        File.Delete(PlayerPrefs.FilePath);
        foreach (Type t in new[] { typeof(Singleton<Scheduler>), typeof(PurchaserManager) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (f.FieldType == typeof(Scheduler) || f.FieldType == typeof(PurchaserManager))
                {
                    f.SetValue(null, null);
                }
            }
        }
        AndroidJavaObject.PaidAmount = 0;
        Log.Clear();
        SceneManager.AddScene(99, build);
        SceneManager.LoadScene(99);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    public static void Seconds(float seconds)
    {
        Engine.RunFrames(seconds);
    }

    // Frames with the Scheduler ticked once each, as FirstSetup does.
    public static void Tick(float seconds)
    {
        for (int i = (int)(seconds * 60 + 0.5f); i > 0; i--)
        {
            Frames(1);
            Scheduler.Instance.Update();
        }
    }

    public static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Frames(1);
        }
        Assert.True(done());
    }

    public static int Count(string text)
    {
        return Log.Count(l => l.Contains(text));
    }
}
