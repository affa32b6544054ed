/// <summary>
/// Routes game events to GameADManager. Initialize starts the ad and purchase managers and hooks
/// level results. After that, each failure requests a failure interstitial video, and every second
/// completion requests a success one, limited by a cooldown that Update counts down. Rewarded ads
/// go through ShowIncentivizedAd, which keeps one caller callback and relays reward events to it.
/// </summary>
public class AdController : MonoSingleton<AdController> {
    private System.Action<string> _onIncentivizedAdCallback;
    private float _successAdTimer;
    private int _lvSuccessCounter;
    private float _successAdInterval = 60f;
    private bool _successAdCanShow = true;
    public void Initialize() {
        GameADManager.instance.Initialize();
        PurchaserManager.instance.Initialize();
        GameLogic.LevelManager.Instance.OnLevelCompleted += OnLevelCompleted;
        GameLogic.LevelManager.Instance.OnLevelFailed += OnLevelFailed;
    }
    private void Update() {
        if (!_successAdCanShow) {
            _successAdTimer += UnityEngine.Time.deltaTime;
            // The timer restarts at 0 instead of keeping the overshoot, so each cooldown lasts at
            // least the full interval.
            if (_successAdTimer >= _successAdInterval) {
                _successAdTimer = 0f;
                _successAdCanShow = true;
            }
        }
    }
    private void OnLevelCompleted(int lv) {
        _lvSuccessCounter++;
        // The counter and the cooldown are separate. If completion 4 comes 30 seconds after the ad
        // at completion 2, it is skipped, and the next chance is completion 6.
        if (_lvSuccessCounter % 2 == 0 && _successAdCanShow) {
            ShowInterstitialVideoAd(InterstitialVideoAdType.success);
            _successAdCanShow = false;
        }
    }
    private void OnLevelFailed(int lv) {
        ShowInterstitialVideoAd(InterstitialVideoAdType.failed);
    }
    public void ClearEvent() {
        _onIncentivizedAdCallback = null;
    }
    public void ShowInterstitialVideoAd(InterstitialVideoAdType type) {
        GameADManager.instance.ShowInterstitialVideoAd(type.ToString());
    }
    public void ShowInterstitialAd(InterstitialAdType type) {
        GameADManager.instance.ShowInterstitial(type.ToString());
    }
    public void ShowBannerAd() {
        GameADManager.instance.ShowBanner();
    }
    public void HideBannerAd() {
    }
    public void DestroyBannerAd() {
    }
    public bool IsIncentivizedAdReady(AwardAdType type) {
        return GameADManager.instance.HasAwardVideoAD(type.ToString());
    }
    public bool ShowIncentivizedAd(System.Action<string> showedCallback, AwardAdType type, bool needTip = true) {
        if (!IsIncentivizedAdReady(type)) {
            return false;
        }
        _onIncentivizedAdCallback = showedCallback;
        // Removing the handler first keeps a single subscription when this runs again before the
        // last ad reports back.
        GameADManager.eventAwardVideoCallBack -= IncentivizedAdCallback;
        GameADManager.eventAwardVideoCallBack += IncentivizedAdCallback;
        GameADManager.instance.ShowAwardVideo(type.ToString());
        return true;
    }
    private void IncentivizedAdCallback(string eventtype) {
        if (_onIncentivizedAdCallback != null) {
            _onIncentivizedAdCallback.Invoke(eventtype);
        }
        // Unsubscribes after the first reward event. The stored callback remains until it is
        // replaced or cleared by ClearEvent.
        GameADManager.eventAwardVideoCallBack -= IncentivizedAdCallback;
    }
}
