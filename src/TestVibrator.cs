/*
 * Test panel for vibration settings. Two sliders with value labels set the duration and the
 * amplitude. StartVibrator plays a pulse train through an Android plugin object that is created on
 * first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestVibrator : MonoBehaviour
{
    public Slider slider_amplitude;
    public Text text_sider_amplitude;
    
    public Slider slider_milliseconds;
    public Text text_sider_milliseconds;

    AndroidJavaClass jc;
    AndroidJavaObject jo;


    void Start()
    {
        OnValueChange_Sider_amplitude();
        OnValueChange_Sider_milliseconds();
    }

    public void OnValueChange_Sider_amplitude()
    {
        text_sider_amplitude.text = slider_amplitude.value.ToString();
    }

    public void OnValueChange_Sider_milliseconds()
    {
        text_sider_milliseconds.text = slider_milliseconds.value.ToString();
    }


    void IniAnroid()
    {

        if (null == jo)
        {
            jc = new AndroidJavaClass("com.plugins.unity.vibrator.VibratorActivity");
            jo = jc.CallStatic<AndroidJavaObject>("getInstance", "Main");
        }
    }

    public void StartVibrator()
    {
        // Stopping by name first restarts a pulse that is already running. A string-named stop
        // affects only coroutines started by name.
        StopCoroutine("PulseVibrator");
        StartCoroutine("PulseVibrator");
    }


    IEnumerator PulseVibrator()
    {
        // The values are read once, so moving a slider mid-pulse has no effect.
        long time = (int)slider_milliseconds.value;
        int amplitude = (int)slider_amplitude.value;

        // Nine pulses in the loop plus one after it give ten pulses, 0.1 s apart.
        int count = 9;

        while (count > 0)
        {
            StartVibrator(time, amplitude);
            count--;
            yield return new WaitForSeconds(0.1f);
        }

        StartVibrator(time, amplitude);
    }

    public void StartVibrator(long time, int amplitude)
    {
        // Makes sure the plugin object exists before the native call.
        IniAnroid();

        jo.Call("StartShock", time, amplitude);
    }
    

}
