/*
 * Calls back after a number of seconds or frames, once or again and again. FirstSetup ticks Update
 * once a frame; a callback may add or remove entries while it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scheduler : Singleton<Scheduler>
{
    public delegate void OnScheduler();

    class Entry
    {
        public OnScheduler Callback;
        public bool Loop;
        public bool ByFrame;
        public float Interval;
        public float Left;
    }

    private List<Entry> _entries = new List<Entry>();

    public void AddTimer(float seconds, bool loop, OnScheduler callback)
    {
        _entries.Add(new Entry { Callback = callback, Loop = loop, Interval = seconds, Left = seconds });
    }

    public void AddFrame(int frames, bool loop, OnScheduler callback)
    {
        _entries.Add(new Entry { Callback = callback, Loop = loop, ByFrame = true, Interval = frames, Left = frames });
    }

    /// <summary>
    /// Removes every entry whose callback equals this one, as delegates of one method and target do.
    /// </summary>
    public void RemoveTimer(OnScheduler callback)
    {
        _entries.RemoveAll(e => e.Callback == callback);
    }

    public void Update()
    {
        foreach (Entry e in _entries.ToArray())
        {
            if (!_entries.Contains(e))
            {
                continue;
            }
            // A callback of a destroyed object (a scene that is gone) is dropped, not called.
            if (e.Callback.Target is Object owner && !owner)
            {
                _entries.Remove(e);
                continue;
            }
            e.Left -= e.ByFrame ? 1 : Time.deltaTime;
            // A small margin keeps float steps from costing a frame, e.g. 24 steps of 1/60 for 0.4 s.
            if (e.Left > 0.0001f)
            {
                continue;
            }
            if (e.Loop)
            {
                e.Left += e.Interval;
            }
            else
            {
                _entries.Remove(e);
            }
            e.Callback();
        }
    }
}
