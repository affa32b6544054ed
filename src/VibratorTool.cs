/*
 * Singleton wrapper over an Android vibrator plugin, with an on/off setting saved in PlayerPrefs.
 * MenuUI's toggle reads and writes the setting, and StartVibrator does nothing while it is off.
 */
　using UnityEngine;

public class VibratorTool : MonoSingleton<VibratorTool>
{
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    private bool _vibatorState;

    private const string key_VibatorState = "key_VibatorState";
    
    private void Awake()
    {
        _vibatorState = LoadVibatorState();
        // The plugin object is fetched here, and again in StartVibrator if it is still missing.
        IniAnroid();
    }

    private void IniAnroid()
    {
        if (null == jo)
        {
            jc = new AndroidJavaClass("com.plugins.unity.vibrator.VibratorActivity");
            jo = jc.CallStatic<AndroidJavaObject>("getInstance", "Main");
        }
    }

    public void StartVibrator(long time = 50, int amplitude = 137)
    {
        // While the setting is off, the plugin is not touched at all.
        if (!_vibatorState)
        {
            return;
        }
        IniAnroid();
        jo.Call("StartShock",time,amplitude);
    }

    public void SetVibatorState(bool state)
    {
        _vibatorState = state;
        SaveVibatorState();
    }

    public bool GetVibatorState()
    {
        return _vibatorState;
    }

    private bool LoadVibatorState()
    {
        // A missing key defaults to 1, so vibration starts enabled on a fresh install.
        return PlayerPrefs.GetInt(key_VibatorState, 1) == 1;
    }

    private void SaveVibatorState()
    {
        PlayerPrefs.SetInt(key_VibatorState, _vibatorState ? 1 : 0);
    }

}
