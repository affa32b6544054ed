/*
 * In-level HUD driven by LevelManager events. It shows the current and next level numbers, fills a
 * progress bar as targets are hit, flashes a completion effect for 4 seconds, and offers a skip
 * button when lives run low.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameLogic;

public class GameUI: UIBase {
  public const string NAME = "GameUI";

  public Text Txt_CurLv;
  public Text Txt_NextLv;
  public Transform Trans_NextLv;
  public Button Btn_Skip;
  public Toggle Tog_Vibrate;
  public Image Img_LvProgress;
  public GameObject CompletedEff;

  LevelManager _lvManager;
  int _maxLvTargetCount;

  #region override
  public override void Init() {
    base.Init();

    Btn_Skip.onClick.AddListener(BtnEvnt_Skip);
    Tog_Vibrate.onValueChanged.AddListener(OnVibrateState);

    _lvManager = LevelManager.Instance;
    // Init adds four LevelManager handlers, but Close removes only the state-change one, so the
    // other three still fire while the panel is closed.
    _lvManager.OnLevelStateChange += OnLevelStateChange;
    _lvManager.OnTargetBeenHit += OnLvProgress;
    _lvManager.OnNewBall += OnNewBall;
    _lvManager.OnLevelCompleted += LevelCompleted;
  }

  public override void Open() {
    base.Open();

    Tog_Vibrate.isOn = VibratorTool.Instance.GetVibatorState();
  }

  public override void Close() {
    base.Close();

    _lvManager.OnLevelStateChange -= OnLevelStateChange;
  }
  #endregion
  void BtnEvnt_Skip() {
    UIManager.Instance.Open(SkipUI.NAME);
  }

  void LevelCompleted(int lv) {
    CompletedEff.SetActive(true);
    Scheduler.Instance.AddTimer(4, false, () => {
      CompletedEff.SetActive(false);
    });
  }

  void OnNewBall() {
    var showAd = GameADManager.instance.IncludeAD && GameADManager.instance.IncentiveAd;
    // With rewarded ads off, the skip button keeps whatever visibility it had.
    if (!showAd) {
      return;
    }
    if(ControlPlayer.Instance.Life < 2) {
      Btn_Skip.gameObject.SetActive(true);
    }else {
      Btn_Skip.gameObject.SetActive(false);
    }
  }

  void OnVibrateState(bool state) {
    VibratorTool.Instance.SetVibatorState(state);
  }

  void OnLvProgress(int count) {
    // For example, 3 hits in a 10-target level fill 0.3, and 10 hits fill 1. While the max is
    // still 0, any positive count divides to infinity and clamps to 1.
    Img_LvProgress.fillAmount = Mathf.Clamp01((float)count / _maxLvTargetCount);

    if(Img_LvProgress.fillAmount == 1) {
      // Two yoyo loops scale the next-level marker up to 1.2 over 0.2 seconds and back down once.
      Trans_NextLv.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
    }
  }

  void OnLevelStateChange(LevelManager.ELevelState state) {
    if (state == LevelManager.ELevelState.Playing) {
      // The target count is read only here, so progress needs a Playing state before any hits.
      _maxLvTargetCount = _lvManager.CurMaxTargetCount;
      Img_LvProgress.fillAmount = 0;
      Txt_CurLv.text = _lvManager.CurLevel.ToString();
      Txt_NextLv.text = (_lvManager.CurLevel + 1).ToString();
    }
  }
}
