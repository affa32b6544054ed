/*
 * Skip-level prompt that shows the current level and the next one and offers a rewarded ad to
 * skip. When the ad callback reports the skip scene, the panel closes and the level is skipped,
 * both deferred through Scheduler. Continue only closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipUI : UIBase
{
    public const string NAME = "SkipUI";

    public Button Btn_SkipLv;
    public Button Btn_Continue;
    public Text Txt_CurLv;
    public Text Txt_NextLv;
    
    public override void Init()
    {
        base.Init();
        Btn_SkipLv.onClick.AddListener(SkipLv);
        Btn_Continue.onClick.AddListener(Continue);
    }

    public override void Open()
    {
        base.Open();
        int curLv = GameLogic.LevelManager.Instance.CurLevel;
        Txt_CurLv.text = curLv.ToString();
        // The next level is current plus one, not clamped to Const.MaxLevel.
        Txt_NextLv.text = (curLv + 1).ToString();
    }

    private void SkipLv()
    {
        AdController.Instance.ShowIncentivizedAd((string scene) =>
        {
            // Any other scene string is ignored, so a callback for another reward skips nothing.
            if (scene == AwardAdType.skip.ToString())
            {
                Scheduler.Instance.AddFrame(1, false, () =>
                {
                    UIManager.Instance.Close(SkipUI.NAME);
                    GameLogic.Game.Instance.SkipLevel();
                });
            }
        }, AwardAdType.skip, true);
    }

    private void Continue()
    {
        UIManager.Instance.Close(NAME);
    }
}
