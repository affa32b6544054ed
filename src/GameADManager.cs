/// <summary>
/// Applies the game's ad rules on top of the native bridge in InlandSdkTools. Every show request
/// first checks that the SDK includes ads, and interstitial and timed banner requests are also
/// dropped once NoAds finds enough has been paid. Rewarded video results arrive through
/// ShowAwardVideoCallBack and AwardVideoClose, which raise static events for listeners such as
/// AdController. The banner follows purchases through the monetary-update event, and ADClose drives
/// a timed show and hide banner cycle through Scheduler.
/// </summary>
public class GameADManager : UnityEngine.MonoBehaviour {
    private bool _isopenad;
    private bool bannerstate;
    private bool getaward;
    private int _bannerCloseCount;
    private float closeAdTime;
    /// <summary>
    /// Created lazily by adding the component to the scene object named "Main". When that object is
    /// missing, this returns null.
    /// </summary>
    public static GameADManager instance {
        get {
            if (m_Instance == null) {
                UnityEngine.GameObject mainObject = UnityEngine.GameObject.Find("Main");
                if (mainObject != null) {
                    m_Instance = mainObject.AddComponent<GameADManager>();
                }
            }
            return m_Instance;
        }
    }
    private void Awake() {
        if (m_Instance == null) {
            m_Instance = this;
        }
    }
    public bool IncludeAD {
        get {
            return InlandSdkTools.instance.IncludeAD();
        }
    }
    public bool IncentiveAd {
        get {
            return InlandSdkTools.instance.ShowState("incentive_ad_2");
        }
    }
    public bool HasAwardVideoAD(string eventtype) {
        int state = InlandSdkTools.instance.HasAwardVideoAD(eventtype);
        // Only native status codes 3 and 5 count as available; any other code reads as not ready.
        return state == 3 || state == 5;
    }
    public static event System.Action eventUpdateAdState;
    public bool isOpenAd {
        get {
            return _isopenad;
        }
        set {
            _isopenad = value;
            if (eventUpdateAdState != null) {
                eventUpdateAdState.Invoke();
            }
        }
    }
    public bool NoAds() {
        // Both the amount paid and the no-ads threshold are fetched from the SDK on each call, so
        // the answer can change without any local state changing.
        return PurchaserManager.instance.GetAllMonetary() >= PurchaserManager.NOAD_MONETARY;
    }
    private void OnDisable() {
        PurchaserManager.eventUpdateAllMonetary -= Purchaser_eventUpdateBanner;
    }
    private void OnEnable() {
        PurchaserManager.eventUpdateAllMonetary += Purchaser_eventUpdateBanner;
    }
    private void Purchaser_eventUpdateBanner() {
        UpdateBannerState();
    }
    public void Initialize() {
        IniAds(true);
    }
    public void IniAds(bool isgdpr) {
        // On platforms other than Android and iOS this returns before touching the SDK, so
        // isOpenAd keeps its value and no listener is notified.
        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer) {
            return;
        }
        isOpenAd = false;
        // Each AwardAdType name is queried once and the result is discarded.
        foreach (object adType in System.Enum.GetValues(typeof(AwardAdType))) {
            HasAwardVideoAD(adType.ToString());
        }
    }
    public void ShowBannerAd(string eventtype = "main", bool isbottom = true) {
        if (!IncludeAD) {
            return;
        }
        InlandSdkTools.instance.ShowBannerAd(eventtype, isbottom);
        bannerstate = true;
    }
    public void HideBannerAd() {
        InlandSdkTools.instance.HideBannerAd();
        bannerstate = false;
    }
    public bool ShowAwardVideo(string eventtype) {
        if (!IncludeAD) {
            return false;
        }
        getaward = false;
        return InlandSdkTools.instance.ShowAwardVideo(eventtype);
    }
    public static event System.Action<string> eventAwardVideoCallBack;
    public static event System.Action eventAwardVideoClose;
    public void ShowAwardVideoCallBack(string msg) {
        InlandSdkTools.instance.CustomEvent("AD_Finish_" + msg);
        if (eventUpdateAdState != null) {
            eventUpdateAdState.Invoke();
        }
        getaward = true;
        if (eventAwardVideoCallBack != null) {
            eventAwardVideoCallBack.Invoke(msg);
        }
    }
    public void AwardVideoClose(string msg) {
        // Close messages that are empty or not an AwardAdType name are ignored entirely, and
        // eventAwardVideoClose listeners are not told.
        if (msg != string.Empty && IsAwardType(msg)) {
            HasAwardVideoAD(msg);
            if (getaward) {
                getaward = false;
            }
            if (eventAwardVideoClose != null) {
                eventAwardVideoClose.Invoke();
            }
        }
    }
    private bool IsAwardType(string msg) {
        return System.Enum.IsDefined(typeof(AwardAdType), msg);
    }
    public void ShowInterstitial(string eventtype) {
        if (!IncludeAD) {
            return;
        }
        bool noAds = NoAds();
        if (noAds) {
            return;
        }
        InlandSdkTools.instance.ShowInterstitial(eventtype);
    }
    public void ShowInterstitialVideoAd(string eventtype) {
        if (!IncludeAD) {
            return;
        }
        bool noAds = NoAds();
        if (noAds) {
            return;
        }
        InlandSdkTools.instance.ShowInterstitialVideoAd(eventtype);
    }
    public void UpdateBannerState() {
        bool noAds = NoAds();
        if (noAds) {
            HideBannerAd();
        } else if (!bannerstate) {
            ShowBannerAd("main", true);
        }
    }
    public void PlayAwardVideo(string eventtype) {
        // In the Windows editor the reward and close handlers run back to back at once, so
        // listeners see a reward without any ad.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor) {
            ShowAwardVideoCallBack(eventtype);
            AwardVideoClose(eventtype);
            return;
        }
        if (HasAwardVideoAD(eventtype)) {
            if (eventUpdateAdState != null) {
                eventUpdateAdState.Invoke();
            }
            ShowAwardVideo(eventtype);
        }
    }
    public void ADClose(string msg) {
        // The message must split into exactly two comma-separated parts, otherwise it is ignored.
        // Only a first part of "BANNER" counts toward the close limit.
        string[] parts = msg.Split(',');
        if (parts.Length != 2) {
            return;
        }
        if (parts[0] == "BANNER") {
            _bannerCloseCount++;
        }
        Scheduler.Instance.RemoveTimer(ShowBanner);
        Scheduler.Instance.RemoveTimer(HideBanner);
        // The delay grows with the close count: 60 seconds after the first banner close, 120 after
        // the second, and from the third on nothing is rescheduled, so the timers cleared above
        // stay cleared. A non-banner close while the count is still 0 schedules ShowBanner after 0
        // seconds.
        if (_bannerCloseCount < 3) {
            Scheduler.Instance.AddTimer(_bannerCloseCount * 60, false, ShowBanner);
            closeAdTime = UnityEngine.Time.time;
        }
    }
    public int BannerCloseCount {
        get {
            return _bannerCloseCount;
        }
    }
    public void ShowBanner() {
        if (!IncludeAD || NoAds()) {
            return;
        }
        InlandSdkTools.instance.ShowBannerAd("main", true);
        // A shown banner is hidden after 25 seconds, and HideBanner reshows it 5 seconds later.
        // The 30-second cycle repeats until ADClose removes both timers.
        Scheduler.Instance.AddTimer(25f, false, HideBanner);
    }
    public void HideBanner() {
        InlandSdkTools.instance.HideBannerAd();
        Scheduler.Instance.AddTimer(5f, false, ShowBanner);
    }
    private static GameADManager m_Instance = null;
}
