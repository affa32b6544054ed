/*
 * Game-over panel. The revival button plays a rewarded revive ad and restarts play on reward,
 * while the continue button restarts the game directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI: UIBase {
  public const string NAME = "GameOverUI";
  public Button Btn_Revival;
  public Button Btn_Continue;

  public override void Init() {
    base.Init();

    Btn_Revival.onClick.AddListener(ContinueGame);
    Btn_Continue.onClick.AddListener(RestartGame);

    // Revival is offered only when the SDK includes ads and its incentive switch is on.
    var showAd = GameADManager.instance.IncludeAD&& GameADManager.instance.IncentiveAd;
    Btn_Revival.gameObject.SetActive(showAd);
  }

  void ContinueGame() {
    AdController.Instance.ShowIncentivizedAd((scene) => {
      // Only a revive reward closes the panel and starts play, one frame later through Scheduler.
      // If the ad isn't ready, nothing happens.
      if (scene == AwardAdType.revive.ToString())
        Scheduler.Instance.AddFrame(1, false, () => {
          UIManager.Instance.Close(NAME);
          GameLogic.Game.Instance.StartGame();
        });
    }, AwardAdType.revive, true);
  }

  void RestartGame() {
    UIManager.Instance.Close(NAME);
    GameLogic.Game.Instance.Restart();
  }
}
