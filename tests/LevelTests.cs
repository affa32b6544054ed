/*
 * Builds scene 0 through the Scene helper without running it. It then asks LvRandomHandler which
 * source level stands for a given level number, and lets LevelManager load a level so its targets
 * can be counted. Passing an earlier PlayerPrefs file path to Scene carries saved picks into the
 * new build, which is how a restart is imitated, and noRandom switches the order off.
 */
using System.Collections.Generic;
using GameLogic;
using UnityEngine;
using Xunit;

// Loading (Resources), the level order (LvRandomHandler) and levels as LevelManager loads them.
public class LevelTests
{
    static LevelManager Levels { get { return LevelManager.Instance; } }

    static LvRandomHandler Order { get { return LvRandomHandler.Instance; } }

    // Scene 0 as the host builds it, not yet started.
    static void Scene(string prefs = null, bool noRandom = false)
    {
        TestWorld.Load(() =>
        {
            if (prefs != null)
            {
                // Set before the build, so the new scene reads the picks saved by an earlier one.
                PlayerPrefs.FilePath = prefs;
            }
            Scenes.BuildGame();
            GameObject.Find("Main").GetComponent<LvRandomHandler>().NoRandom = noRandom;
        });
    }

    [Fact]
    public void GroupLevelsComeOnceBeforeAnyRepeatAndPicksSurviveARestart()
    {
        Scene();
        string prefs = PlayerPrefs.FilePath;
        int first = Order.GetLvSourceIDByCurLv(1);
        Levels.OnLevelCompleted(1);
        for (int i = 0; i < 4; i++)
        {
            Scene(prefs);
            // Levels 1 and 6 share sources 1 and 6, so 7 minus one gives the other; four rebuilds
            // from the same prefs keep that answer.
            Assert.Equal(7 - first, Order.GetLvSourceIDByCurLv(6)); // group 1 holds levels 1 and 6
        }
        Order.SkipLv(6);
        int third = Order.GetLvSourceIDByCurLv(11);
        Order.SkipLv(11);
        Assert.Equal(7 - third, Order.GetLvSourceIDByCurLv(16));
        Assert.Equal(5, Order.GetLvSourceIDByCurLv(10));
        Assert.Equal(4, Order.GetLvSourceIDByCurLv(4));
    }

    [Fact]
    public void NoRandomGivesTheLevelItself()
    {
        Scene(noRandom: true);
        Assert.Equal(3, Order.GetLvSourceIDByCurLv(3));
        Assert.Equal(6, Order.GetLvSourceIDByCurLv(6));
    }

    [Fact]
    public void CutTargetBecomesItsPiecesEachARegisteredTarget()
    {
        Scene(noRandom: true);
        Levels.CurLevel = 6;
        Levels.LoadLevel();
        List<LevelTarget> pieces = Levels.LevelTargets.FindAll(t => t.GetComponent<CutIntoPieces>() != null);
        // Level 6 loads five targets, four of them pieces with CutIntoPieces; the cut target
        // itself stays in place but is switched off.
        Assert.Equal(5, Levels.LevelTargets.Count);
        Assert.Equal(4, pieces.Count);
        Assert.All(pieces, p => Assert.True(p.gameObject.activeInHierarchy && p.transform.localScale == Vector3.one));
        Assert.Equal(new Vector3(0.5f, 0.5f, -1.5f), pieces[3].transform.position);
        Assert.False(pieces[0].transform.parent.Find("CutTarget").gameObject.activeSelf);
    }
}
