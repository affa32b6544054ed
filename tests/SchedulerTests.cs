/*
 * Tests Scheduler timers and frame entries driven by TestWorld.Tick, which rounds seconds × 60 to
 * a frame count and runs one Scheduler.Update per frame. Each test first calls TestWorld.Load,
 * which clears the Scheduler singleton so no entries carry over. Count adds to the shared _calls,
 * so removal by method group can be checked.
 */
using System.Collections.Generic;
using Xunit;

public class SchedulerTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this count starts at 0 every time.
    /// </summary>
    int _calls;

    void Count()
    {
        _calls++;
    }

    // The scheduler ticks once a frame from FirstSetup's Update; here the test ticks it.
    [Fact]
    public void TimerFiresOnceAfterItsSecondsLoopRearmsAndFrameEntryFiresAfterItsFrames()
    {
        TestWorld.Load(() => { });
        int once = 0, frame = 0;
        Scheduler.Instance.AddTimer(0.5f, false, () => once++);
        Scheduler.Instance.AddTimer(0.5f, true, Count);
        Scheduler.Instance.AddFrame(2, false, () => frame++);
        TestWorld.Tick(1 / 60f);
        Assert.Equal(0, frame);
        // The entry for 2 frames fires on the second tick.
        TestWorld.Tick(1 / 60f);
        Assert.Equal(1, frame);
        // 27 more frames make 29 in all, just short of 0.5 s, and the 30th frame fires the
        // one-shot timer.
        TestWorld.Tick(27 / 60f);
        Assert.Equal(0, once);
        TestWorld.Tick(1 / 60f);
        Assert.Equal(1, once);
        TestWorld.Tick(1f);
        Assert.Equal(1, once);
        Assert.Equal(1, frame);
        // 90 frames run in all, or 1.5 s, so the loop timer fires at 0.5, 1.0 and 1.5 s.
        Assert.Equal(3, _calls);
    }

    [Fact]
    public void RemoveTimerTakesEveryEntryOfAMethodGroup()
    {
        TestWorld.Load(() => { });
        Scheduler.Instance.AddTimer(0.1f, false, Count);
        Scheduler.Instance.AddFrame(1, true, new Scheduler.OnScheduler(Count));
        // A new delegate for the same method compares equal, so both the timer and the frame entry
        // are removed.
        Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(Count));
        TestWorld.Tick(0.5f);
        Assert.Equal(0, _calls);
    }

    [Fact]
    public void CallbackMayAddAndRemoveEntriesWhileRunning()
    {
        TestWorld.Load(() => { });
        List<string> order = new List<string>();
        Scheduler.Instance.AddFrame(1, false, () =>
        {
            order.Add("first");
            Scheduler.Instance.RemoveTimer(Count);
            Scheduler.Instance.AddFrame(1, false, () => order.Add("added"));
        });
        Scheduler.Instance.AddFrame(1, false, Count);
        TestWorld.Tick(1 / 60f);
        Assert.Equal(new[] { "first" }, order);
        // The removal made inside the first callback stops the later Count entry in the same tick,
        // while the entry added in that tick runs only on the next one.
        Assert.Equal(0, _calls);
        TestWorld.Tick(1 / 60f);
        Assert.Equal(new[] { "first", "added" }, order);
    }
}
