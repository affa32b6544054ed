/*
 * Checks the shared helpers on their own: CommonFunction's list and text conversions,
 * RandomHelper's picking and shuffling, Game's behaviour registry, MonoSingleton lookup through
 * RateManager, and the GameObject and Material pools. Tests that need scene objects first call
 * TestWorld.Load with a builder, so each starts from a fresh world. The registry test reaches
 * Game's private list by reflection. The pool test checks a refused object only after running a
 * frame.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.Script.RandomTool;
using Extension.Pool;
using GameLogic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    class Weighted : IRandomObject
    {
        public int Weight { get; set; }
    }

    class Probe : IGameBehaviour
    {
        public void NotifyLoadGame() { }
        public void NotifyLoadGameEnd() { }
        public void NotifyGameStart() { }
        public void NotifyGameOver() { }
    }

    [Fact]
    public void CommonFunctionRoundTripsAndDropsOnlyTheTrailingEmptyEntry()
    {
        string text = CommonFunction.ListToString(new List<int> { 3, 1, 2 });
        // Every item is followed by a comma, the last one included, so the text ends in one.
        Assert.Equal("3,1,2,", text);
        Assert.Equal(new[] { 3, 1, 2 }, CommonFunction.ToIntList(text));
        // The uint list drops empty entries, the inner one as well, while ToStringList below keeps
        // an inner empty entry and drops only the trailing one.
        Assert.Equal(new uint[] { 7, 8 }, CommonFunction.ToUintList("7;;8;", ';'));
        Assert.Equal(new[] { "a", "", "b" }, CommonFunction.ToStringList("a,,b,"));
        Assert.Empty(CommonFunction.ToIntList(string.Empty));
    }

    [Fact]
    public void RandomHelperPicksCountDistinctItemsAndShuffleKeepsThem()
    {
        List<Weighted> items = new List<Weighted>();
        for (int i = 0; i < 6; i++)
        {
            items.Add(new Weighted { Weight = i });
        }
        List<Weighted> picked = RandomHelper.GetRandomList(items, 3);
        Assert.Equal(3, picked.Count);
        Assert.Equal(3, new HashSet<Weighted>(picked).Count);
        // Asking for all six items gives back the very list passed in, not a copy.
        Assert.Same(items, RandomHelper.GetRandomList(items, 6));
        List<int> shuffled = RandomHelper.GetRandomList(new List<int> { 1, 2, 3, 4, 5 });
        shuffled.Sort();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, shuffled);
    }

    [Fact]
    public void GameRegistryRegistersAndUnregistersBehaviours()
    {
        TestWorld.Load(Scenes.BuildGame);
        Game game = Game.Instance;
        // The list object itself is read, so the Register and Unregister calls below show up in
        // it.
        List<IGameBehaviour> list = (List<IGameBehaviour>)typeof(Game).GetField("_gameBehaviours", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        Probe kept = new Probe(), gone = new Probe();
        game.Register(kept);
        game.Register(gone);
        game.Unregister(gone);
        Assert.Equal(new IGameBehaviour[] { kept }, list);
    }

    [Fact]
    public void MonoSingletonIsFoundOrMadeUnderMainAndNullWithoutMain()
    {
        TestWorld.Load(() => { });
        Assert.Null(RateManager.Instance);
        // With an object named Main in the scene, Instance makes a RateManager as its child, and a
        // second call returns that same one.
        TestWorld.Load(() => new GameObject("Main"));
        RateManager made = RateManager.Instance;
        Assert.Equal("Main", made.transform.parent.name);
        Assert.Same(made, RateManager.Instance);
        TestWorld.Load(() => new GameObject("Elsewhere", typeof(RateManager)));
        Assert.Equal("Elsewhere", RateManager.Instance.name);
    }

    [Fact]
    public void PoolsHandOutCopiesAndDestroyWhatPassesTheCap()
    {
        TestWorld.Load(() => { });
        GameObject template = new GameObject("Effect");
        GameObjPool pool = new GameObjPool(template, 1);
        GameObject a = pool.Spawn(), b = pool.Spawn();
        Assert.NotSame(template, a);
        Assert.True(pool.Recycle(a));
        // The cap is 1: the first recycled object is kept, and the second is refused and
        // destroyed, which the test checks after one frame.
        Assert.False(pool.Recycle(b));
        Assert.Same(a, pool.Spawn());
        TestWorld.Frames(1);
        Assert.True(b == null);

        Material origin = new Material((Shader)null) { color = new Color(1, 0, 0) };
        MaterialPool mats = new MaterialPool(origin, 1);
        Material m1 = mats.Spawn(), m2 = mats.Spawn();
        Assert.Equal(new Color(1, 0, 0), m2.color);
        Assert.NotSame(origin, m1);
        Assert.True(mats.Recycle(m1));
        Assert.False(mats.Recycle(m2));
    }
}
