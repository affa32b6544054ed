/// <summary>
/// Bridges Unity to the Android activity. Each method that reaches Java first calls IniAnroid, then
/// makes one named Java call with its arguments boxed in an object array, returning the result
/// where there is one. The calls cover level and payment analytics, custom events, ad display and
/// availability, purchases, remote config and app actions. A group of single-string methods near
/// the end pass results on to GameADManager and PurchaserManager.
/// </summary>
public class InlandSdkTools : UnityEngine.MonoBehaviour {
    private UnityEngine.AndroidJavaClass jc;
    private UnityEngine.AndroidJavaObject jo;
    private System.DateTime curdateTime;
    public bool IsGotoMarket;
    /// <summary>
    /// Looks for an existing component first. Only if none exists and a "Main" object is present
    /// does it build a new GameObject with the component, parent it under Main and rename it
    /// "InlandSdk"; otherwise it returns null.
    /// </summary>
    public static InlandSdkTools instance {
        get {
            if (m_Instance == null) {
                m_Instance = UnityEngine.Object.FindObjectOfType(typeof(InlandSdkTools)) as InlandSdkTools;
                if (m_Instance == null && UnityEngine.GameObject.Find("Main") != null) {
                    m_Instance = new UnityEngine.GameObject(typeof(InlandSdkTools).ToString(), new System.Type[] {
                        typeof(InlandSdkTools)
                    }).GetComponent<InlandSdkTools>();
                    m_Instance.transform.parent = UnityEngine.GameObject.Find("Main").transform;
                    m_Instance.gameObject.name = "InlandSdk";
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
    /// <summary>
    /// Fetches UnityPlayer.currentActivity only while jo is still null, so every later call reuses
    /// the same activity reference.
    /// </summary>
    private void IniAnroid() {
        if (jo == null) {
            jc = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        }
    }
    public void LevelStart(uint bigID) {
        // Level ids are sent as "level_" plus the number, so 12 becomes "level_12". LevelFail and
        // LevelFinish use the same format.
        string levelName = string.Format("level_{0}", bigID);
        IniAnroid();
        jo.Call("startLevel", new object[] {
            levelName
        });
    }
    public void LevelFail(uint bigID) {
        string levelName = string.Format("level_{0}", bigID);
        IniAnroid();
        jo.Call("failLevel", new object[] {
            levelName
        });
    }
    public void LevelFinish(uint bigID) {
        string levelName = string.Format("level_{0}", bigID);
        IniAnroid();
        jo.Call("finishLevel", new object[] {
            levelName
        });
    }
    public void OnUnlockStage(string segment, int stageId) {
        IniAnroid();
        jo.Call("onUnlockStage", new object[] {
            segment,
            stageId
        });
    }
    public void SavePlayerInfo(int level, int vip) {
        IniAnroid();
        jo.Call("savePlayerInfo", new object[] {
            level,
            vip
        });
    }
    /// <summary>
    /// Passes the amount, product id, count and coin value to the Java "pay3" method.
    /// AddGoodsByProductID sends 1 as the count and the product's num as the coin value.
    /// </summary>
    public void Pay(double money, string productId, int num, double coin) {
        IniAnroid();
        jo.Call("pay3", new object[] {
            money,
            productId,
            num,
            coin
        });
    }
    public void CustomEvent(string eventid) {
        IniAnroid();
        jo.Call("CustomEvent", new object[] {
            eventid
        });
    }
    public void CustomEventMap(string eventid, string key, string val) {
        IniAnroid();
        jo.Call("CustomEventMap", new object[] {
            eventid,
            key,
            val
        });
    }
    public void CustomEventMapString(string eventid, string val_str) {
        IniAnroid();
        jo.Call("CustomEventMapString", new object[] {
            eventid,
            val_str
        });
    }
    /// <summary>
    /// Every value goes over as a string. Unset ones default to "", so the Java side always
    /// receives seven arguments.
    /// </summary>
    public void CustomEventObject(string eventid, string val_str = "", string val_int = "", string val_long = "", string val_float = "", string val_double = "", string val_short = "") {
        IniAnroid();
        jo.Call("CustomEventObject", new object[] {
            eventid,
            val_str,
            val_int,
            val_long,
            val_float,
            val_double,
            val_short
        });
    }
    public void GetStandardTime() {
        IniAnroid();
        // The returned value is treated as milliseconds since 1970 and kept, converted, in
        // curdateTime.
        long timestamp = jo.Call<long>("getStandardTime", new object[0]);
        curdateTime = TimestampToDateTime(timestamp);
    }
    public System.DateTime NowTime {
        get {
            // Reads the device clock, not the SDK time fetched by GetStandardTime.
            return System.DateTime.Now;
        }
    }
    private ulong GetUnixSeconds(System.DateTime dt) {
        ulong seconds = 0ul;
        try {
            System.DateTime epoch = new System.DateTime(1970, 1, 1);
            seconds = (ulong) new System.TimeSpan(dt.Ticks - epoch.Ticks).TotalSeconds;
        } catch (System.Exception) {
        }
        return seconds;
    }
    private System.DateTime TimestampToDateTime(long dtVal) {
        // Adds the value as milliseconds to midnight of 1970-01-01 with unspecified kind; for
        // example, 86400000 gives 1970-01-02 00:00.
        return new System.DateTime(1970, 1, 1).AddMilliseconds(dtVal);
    }
    public float GetPayAmount() {
        IniAnroid();
        return jo.Call<float>("getPayAmount", new object[0]);
    }
    /// <summary>
    /// This threshold backs PurchaserManager.NOAD_MONETARY, and GetPayAmount supplies the total
    /// that GameADManager.NoAds compares with it.
    /// </summary>
    public float GetNoAdAmount() {
        IniAnroid();
        return jo.Call<float>("getNoAdAmount", new object[0]);
    }
    public void ExitSDK() {
        IniAnroid();
        jo.Call("exit", new object[0]);
    }
    public void GotoMarket() {
        // The flag is set before the call and cleared only in GotoMarketCallBack.
        IsGotoMarket = true;
        IniAnroid();
        jo.Call("gotoMarket", new object[0]);
    }
    public void GameFourum() {
        IniAnroid();
        jo.Call("gameForum", new object[0]);
    }
    public void Share(string appname) {
        IniAnroid();
        jo.Call("share", new object[] {
            appname
        });
    }
    public void CallPhone(string phonenumber) {
        IniAnroid();
        jo.Call("callPhone", new object[] {
            phonenumber
        });
    }
    public bool CopyContent(string content) {
        IniAnroid();
        return jo.Call<bool>("copyContent", new object[] {
            content
        });
    }
    public bool skipQQChat(string number) {
        IniAnroid();
        return jo.Call<bool>("skipQQChat", new object[] {
            number
        });
    }
    public bool joinQQGroup(string qqgroup) {
        IniAnroid();
        jo.Call("joinQQGroup", new object[] {
            qqgroup
        });
        return false;
    }
    public string GetSDKVersion() {
        IniAnroid();
        return jo.Call<string>("GetSDKVersion", new object[0]);
    }
    public bool IncludeAD() {
        IniAnroid();
        // Queried fresh on every call. GameADManager checks it before each ad request.
        return jo.Call<bool>("includeAD", new object[0]);
    }
    public int HasAwardVideoAD(string eventtype) {
        IniAnroid();
        // Returns a raw integer status, and GameADManager.HasAwardVideoAD decides which codes mean
        // ready.
        return jo.Call<int>("hasAwardVideoAD", new object[] {
            eventtype
        });
    }
    /// <summary>
    /// Remote switch lookup by key. GameADManager reads the "incentive_ad_2" switch through it.
    /// </summary>
    public bool ShowState(string key) {
        IniAnroid();
        return jo.Call<bool>("showState", new object[] {
            key
        });
    }
    public bool ShowLogin() {
        IniAnroid();
        return jo.Call<bool>("showLogin", new object[0]);
    }
    public bool ShowBuy() {
        IniAnroid();
        return jo.Call<bool>("showBuy", new object[0]);
    }
    public bool ShowMarket() {
        IniAnroid();
        return jo.Call<bool>("showMarket", new object[0]);
    }
    public bool ShowAdTip() {
        IniAnroid();
        return jo.Call<bool>("showADTip", new object[0]);
    }
    public void UseCDKEY(string code) {
        IniAnroid();
        jo.Call("useCDKEY", new object[] {
            code
        });
    }
    public void BuyProduct(Product product) {
        // The price is cast to int, which drops any fraction, so the 6f no-ads product goes over
        // as 6, followed by its id, name and description.
        IniAnroid();
        jo.Call("pay", new object[] {
            (int)product.price,
            product.productId,
            product.productName,
            product.productDesc
        });
    }
    public void CheckPay() {
        IniAnroid();
        jo.Call("checkPay", new object[0]);
    }
    public void ShowBannerAd(string eventtype = "main", bool isbottom = true) {
        IniAnroid();
        // Only isbottom picks which Java method runs; eventtype is not sent.
        if (isbottom) {
            jo.Call("openBannerADBottom", new object[0]);
        } else {
            jo.Call("openBannerADTop", new object[0]);
        }
    }
    public void HideBannerAd() {
        IniAnroid();
        jo.Call("closeBannerAD", new object[0]);
    }
    public bool ShowAwardVideo(string eventtype) {
        IniAnroid();
        // Returns the Java side's result, which GameADManager.ShowAwardVideo hands back to its
        // caller.
        return jo.Call<bool>("openAwardVideoAD", new object[] {
            eventtype
        });
    }
    public void ShowInterstitial(string eventtype) {
        IniAnroid();
        jo.Call("openInterstitialAD", new object[] {
            eventtype
        });
    }
    public void ShowInterstitialVideoAd(string eventtype) {
        IniAnroid();
        jo.Call("showInterstitialVideoAd", new object[] {
            eventtype
        });
    }
    public bool HasNative(string eventtype) {
        IniAnroid();
        return jo.Call<bool>("hasNative", new object[] {
            eventtype
        });
    }
    public void ShowNativeAd(string eventType, int x, int y, int w, int h) {
        IniAnroid();
        // Position and size are passed through unchanged as ints.
        jo.Call("showNativeAd", new object[] {
            eventType,
            x,
            y,
            w,
            h
        });
    }
    public void HideNativeAd() {
        IniAnroid();
        jo.Call("hideNativeAd", new object[0]);
    }
    public void CloseNativeAd() {
        IniAnroid();
        jo.Call("closeNativeAd", new object[0]);
    }
    public void SetNativeAdSize(int width, int height) {
        IniAnroid();
        jo.Call("setNativeAdSize", new object[] {
            width,
            height
        });
    }
    /// <summary>
    /// This handler and the single-string handlers after it only forward to the purchase or ad
    /// manager. GotoMarketCallBack is the exception: it clears IsGotoMarket and logs.
    /// </summary>
    public void CheckPayCallBack(string productId) {
        PurchaserManager.instance.CheckPayCallBack(productId);
    }
    public void OnPurchaseSuccess(string productId) {
        PurchaserManager.instance.OnPurchaseSuccess(productId);
    }
    public void OnPurchaseFailed(string msg) {
        PurchaserManager.instance.OnPurchaseFailed(msg);
    }
    public void ShowAwardVideoCallBack(string msg) {
        GameADManager.instance.ShowAwardVideoCallBack(msg);
    }
    public void AwardVideoClose(string msg) {
        GameADManager.instance.AwardVideoClose(msg);
    }
    public void UseRedemptionSuccess(string productId) {
        PurchaserManager.instance.UseRedemptionSuccess(productId);
    }
    public void UseRedemptionFailed(string msg) {
        PurchaserManager.instance.UseRedemptionFailed(msg);
    }
    public void GotoMarketCallBack(string productId) {
        IsGotoMarket = false;
        UnityEngine.Debug.Log("评价回调处理");
    }
    public void ADClose(string msg) {
        GameADManager.instance.ADClose(msg);
    }
    /// <summary>
    /// Typed remote config readers. Each passes the key to the matching Java getter and returns its
    /// value unchanged.
    /// </summary>
    public string GetConfigString(string key) {
        IniAnroid();
        return jo.Call<string>("GetConfigString", new object[] {
            key
        });
    }
    public int GetConfigInt(string key) {
        IniAnroid();
        return jo.Call<int>("GetConfigInt", new object[] {
            key
        });
    }
    public long GetConfigLong(string key) {
        IniAnroid();
        return jo.Call<long>("GetConfigLong", new object[] {
            key
        });
    }
    public float GetConfigFloat(string key) {
        IniAnroid();
        return jo.Call<float>("GetConfigFloat", new object[] {
            key
        });
    }
    public double GetConfigDouble(string key) {
        IniAnroid();
        return jo.Call<double>("GetConfigDouble", new object[] {
            key
        });
    }
    public bool GetConfigBoolean(string key) {
        IniAnroid();
        return jo.Call<bool>("GetConfigBoolean", new object[] {
            key
        });
    }
    private static InlandSdkTools m_Instance = null;
}
