/*
 * Decides when to show the rating dialog. It triggers on a stage whose id is a multiple of 5 and
 * whose stored score is exactly 0, or on the third P1P2 completion of the day. Showing is blocked
 * by several flags. A successful rating blocks it permanently, a dialog already shown blocks it
 * until the date changes (both kept in PlayerPrefs), and a non-five-star rating blocks it for this
 * launch only. Init must run before the counters and flags are meaningful.
 */
using System;
using UnityEngine;

public class RateManager : MonoSingleton<RateManager>
{
    
    /// <summary>
    /// P1P2 completions counted for the current date. Init resets it to 0 when the date changes.
    /// </summary>
    private int _completedP1P2Count = 0;
    private bool _rateSucceed = false;
    private bool _openedToday = false;
    /// <summary>
    /// Kept only in memory, so the next launch clears it.
    /// </summary>
    private bool _openedThisLaunch = false;
    
    private const string key_completedP1P2Count = "RateManager_completedP1P2Count";
    private const string key_rateSucceed = "RateManager__rateSucceed";
    private const string key_lastOpenDay = "RateManager_lastOpenDay";
    private const string key_openedToday = "key_openedToday";

    public override void Init()
    {
        base.Init();
        _rateSucceed = PlayerPrefs.GetInt(key_rateSucceed, 0) > 0;
        string lastDate = PlayerPrefs.GetString(key_lastOpenDay);
        // The new date is stored before the comparison, which still uses the previous value read
        // just above.
        PlayerPrefs.SetString(key_lastOpenDay, GetDateStr());
        // The date string has only month and day, e.g. "3_7". So the same day in another year
        // counts as the same day and keeps that day's counters.
        if (lastDate != GetDateStr())
        {
            _completedP1P2Count = 0;
            _openedToday = false;
            PlayerPrefs.SetInt(key_completedP1P2Count, 0);
            PlayerPrefs.SetInt(key_openedToday, 0);
        }
        else
        {
            _completedP1P2Count = PlayerPrefs.GetInt(key_completedP1P2Count, 0);
            _openedToday = PlayerPrefs.GetInt(key_openedToday, 0) > 0;
        }
    }

    public void PassStage(uint stageid)
    {
        if (!CanShow())
        {
            return;
        }
        
        // Example: stage 10 whose key exists with value 0 qualifies. Stage 7 or a locked stage
        // (score -1) does not.
        if (LocalRecord.Level_GetScore(stageid) == 0 && stageid % 5 == 0)
        {
            ShowRateUI();
        }
    }

    public void CompletedP1P2()
    {
        if (!CanShow())
        {
            return;
        }
        
        _completedP1P2Count++;
        // The count is saved before the threshold check, so completions survive a restart on the
        // same day.
        PlayerPrefs.SetInt(key_completedP1P2Count, _completedP1P2Count);
        // The third completion and any later one try to show the dialog. Showing it sets the daily
        // flag, so further calls return at CanShow.
        if (_completedP1P2Count >= 3)
        {
            ShowRateUI();
        }
    }

    public void RateSucceed()
    {
        _rateSucceed = true;
        PlayerPrefs.SetInt(key_rateSucceed, 1);
    }

    public void RateOnce()
    {
        _openedThisLaunch = true;
    }

    public void ShowRateUI()
    {
        if (CanShow())
        {
            UIManager.Instance.Open(RateUI.NAME);
            // Marks the day as used only when the dialog actually opens.
            _openedToday = true;
                PlayerPrefs.SetInt(key_openedToday, 1);
        }
    }

    public bool CanShow()
    {
        // All three local flags must be clear and the SDK's market check must pass.
        return !_rateSucceed && !_openedToday && !_openedThisLaunch && InlandSdkTools.instance.ShowMarket();
    }

    private string GetDateStr()
    {
        return string.Format("{0}_{1}", DateTime.Now.Month, DateTime.Now.Day);
    }
}
