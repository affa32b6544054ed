using System.Collections.Generic;
using Xunit;

public class SchedulerTests
{
    int _calls;

    void Count()
    {
        _calls++;
    }

    // The scheduler ticks once a frame from FirstSetup's Update; here the test ticks it.
    static void Tick(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            TestWorld.Frames(1);
            Scheduler.Instance.Update();
        }
    }

    [Fact]
    public void TimerFiresOnceAfterItsSecondsAndLoopRearms()
    {
        TestWorld.Load(() => { });
        int once = 0;
        Scheduler.Instance.AddTimer(0.5f, false, () => once++);
        Scheduler.Instance.AddTimer(0.5f, true, Count);
        Tick(29);
        Assert.Equal(0, once);
        Tick(1);
        Assert.Equal(1, once);
        Tick(60);
        Assert.Equal(1, once);
        Assert.Equal(3, _calls);
    }

    [Fact]
    public void FrameEntryFiresAfterItsFrames()
    {
        TestWorld.Load(() => { });
        Scheduler.Instance.AddFrame(2, false, Count);
        Tick(1);
        Assert.Equal(0, _calls);
        Tick(1);
        Assert.Equal(1, _calls);
    }

    [Fact]
    public void RemoveTimerTakesEveryEntryOfAMethodGroup()
    {
        TestWorld.Load(() => { });
        Scheduler.Instance.AddTimer(0.1f, false, Count);
        Scheduler.Instance.AddFrame(1, true, new Scheduler.OnScheduler(Count));
        Scheduler.Instance.RemoveTimer(new Scheduler.OnScheduler(Count));
        Tick(20);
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
        Tick(1);
        Assert.Equal(new[] { "first" }, order);
        Assert.Equal(0, _calls);
        Tick(1);
        Assert.Equal(new[] { "first", "added" }, order);
    }
}
