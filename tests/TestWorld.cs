using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
}
