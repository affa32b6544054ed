/*
 * Tests the menu's no-ads purchase, the rate prompt, the banner cycle, camera and text motion, and
 * the SDK bridge, mostly by counting lines in TestWorld.Log. LoadUi builds a scene where UIManager
 * lists a single panel whose control fields are filled by reflection. AndroidJavaObject.PaidAmount
 * decides whether purchases report as paid, so any test that sets it puts it back to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// No-ads, rate prompt, banner cycle, camera and UI motion, SDK bridge and the rewarded ad, through the UI, DOTween and phone stand-ins.
public class UiSdkTests
{
    // Main with a UIManager listing T; T inactive under Canvas with a child for each control field.
    static T LoadUi<T>() where T : UIBase
    {
        T ui = null;
        TestWorld.Load(() =>
        {
            UIManager manager = new GameObject("Main", typeof(UIManager)).GetComponent<UIManager>();
            GameObject go = new GameObject(typeof(T).Name, typeof(T));
            go.transform.SetParent(new GameObject("Canvas").transform);
            // The panel starts inactive, so only UIManager opening it makes it visible, which the
            // activeSelf checks depend on.
            go.SetActive(false);
            ui = go.GetComponent<T>();
            // GetFields returns public instance fields, and only those typed as a Behaviour get a
            // child object.
            foreach (FieldInfo f in typeof(T).GetFields().Where(f => typeof(Behaviour).IsAssignableFrom(f.FieldType)))
            {
                // Buttons also get an Image, which the rate tests read through button.image.
                GameObject control = new GameObject(f.Name, f.FieldType == typeof(Button) ? new[] { typeof(Image), f.FieldType } : new[] { f.FieldType });
                control.transform.SetParent(go.transform);
                f.SetValue(ui, control.GetComponent(f.FieldType));
            }
            // UIList is set inside the builder, before the scene's objects wake.
            manager.UIList = new List<UIBase> { ui };
        });
        return ui;
    }

    [Fact]
    public void NoAdsIsRefusedUnpaidAndABoughtProductHidesTheBanner()
    {
        MenuUI menu = LoadUi<MenuUI>();
        PurchaserManager.instance.Initialize();
        UIManager.Instance.Open(MenuUI.NAME);
        Assert.True(menu.NoADBtn.gameObject.activeSelf);
        menu.NoADBtn.onClick.Invoke();
        TestWorld.Frames(2);
        // With no payment, exactly one pay call is logged and it ends in the failure callback.
        Assert.Equal(1, TestWorld.Count("[sdk] pay(6, 1, 去广告, 永久去除被动广告)"));
        Assert.Equal(1, TestWorld.Count("购买失败回调unpaid"));
        Assert.False(GameADManager.instance.NoAds());
        // Only a test can make the phone's billing say paid; the phone then sends the success callback.
        menu.NoADBtn.onClick.Invoke();
        AndroidJavaObject.PaidAmount = 6;
        GameObject.Find("InlandSdk").SendMessage("OnPurchaseSuccess", "1");
        bool noAds = GameADManager.instance.NoAds();
        // PaidAmount is reset right after NoAds is read and before the asserts, so a failing
        // assert cannot leave it set.
        AndroidJavaObject.PaidAmount = 0;
        Assert.True(noAds);
        Assert.Equal(1, TestWorld.Count("去广告购买成功"));
        Assert.Equal(1, TestWorld.Count("[sdk] closeBannerAD()"));
    }

    [Fact]
    public void BannerShows25SecondsHides5ADCloseReschedulesNoAdsEndsIt()
    {
        TestWorld.Load(() => new GameObject("Main"));
        GameADManager.instance.ShowBanner();
        // Returns the number of banner opens and closes as "opens/closes".
        Func<string> shown = () => TestWorld.Count("openBannerADBottom") + "/" + TestWorld.Count("closeBannerAD");
        // The banner opens at once, closes at about 25 s and opens again 5 s later.
        TestWorld.Tick(24.5f);
        Assert.Equal("1/0", shown());
        TestWorld.Tick(1);
        Assert.Equal("1/1", shown());
        TestWorld.Tick(5);
        Assert.Equal("2/1", shown());
        // An ADClose callback for the banner pushes the next open out, so none comes within 59.5 s
        // but one comes a second later.
        GameObject.Find("InlandSdk").SendMessage("ADClose", "BANNER,main");
        TestWorld.Tick(59.5f);
        Assert.Equal("2/1", shown());
        TestWorld.Tick(1);
        Assert.Equal("3/1", shown());
        // Once no-ads is owned the cycle hides the banner and never shows it again.
        AndroidJavaObject.PaidAmount = 6;
        // The finally block clears PaidAmount even if Tick throws.
        try
        {
            TestWorld.Tick(90);
        }
        finally
        {
            AndroidJavaObject.PaidAmount = 0;
        }
        // Once no-ads is owned, the 90 seconds bring one more close and no new open.
        Assert.Equal("3/2", shown());
    }

    [Fact]
    public void SdkBridgeForwardsCallsAndRoutesCallbacks()
    {
        TestWorld.Load(() => new GameObject("Main"));
        InlandSdkTools sdk = InlandSdkTools.instance;
        sdk.CustomEvent("win");
        sdk.GotoMarket();
        PurchaserManager.instance.UseRedemptionCode("ABC");
        // IsGotoMarket is true right after GotoMarket and is cleared within two frames.
        Assert.True(sdk.IsGotoMarket);
        TestWorld.Frames(2);
        Assert.False(sdk.IsGotoMarket);
        Assert.Equal(1, TestWorld.Count("Log: [sdk] CustomEvent(win)"));
        Assert.Equal(1, TestWorld.Count("CDKEY兑换失败:invalid code"));
    }

    [Fact]
    public void CameraMovesNearAndCompletionTextFadesWithAGradient()
    {
        GameObject eff = null;
        TestWorld.Load(() =>
        {
            FightCamera cam = new GameObject("Main Camera", typeof(Camera), typeof(FightCamera)).GetComponent<FightCamera>();
            cam.FarPosition = new Vector3(0, 20, -20);
            cam.NearPosition = new Vector3(0, 10, -12);
            eff = new GameObject("CompletedEff", typeof(Text), typeof(GameUI_CompleteTxtAnim), typeof(Gradient));
            eff.SetActive(false);
        });
        Transform camera = FightCamera.Instance.transform;
        FightCamera.Instance.MoveToNearPos();
        TestWorld.Seconds(0.15f);
        // After 0.15 s the camera is part way from z -20 to -12, and it reaches the near position
        // by 0.35 s.
        Assert.InRange(camera.position.z, -17f, -15f);
        TestWorld.Seconds(0.2f);
        Assert.True(Vector3.Distance(camera.position, new Vector3(0, 10, -12)) < 1e-4f);
        // The text effect is activated only now, so its fade starts here: alpha is about half at
        // 0.25 s, 1 at 1.25 s and 0 at 2.25 s.
        eff.SetActive(true);
        Text text = eff.GetComponent<Text>();
        TestWorld.Seconds(0.25f);
        Assert.InRange(text.color.a, 0.4f, 0.6f);
        TestWorld.Seconds(1);
        Assert.Equal(1f, text.color.a);
        TestWorld.Seconds(1);
        Assert.Equal(0f, text.color.a);
        Assert.Equal(6, text.vertices.Count);
        // The gradient makes red 255 on vertices above y = 0 and 0 on those below.
        Assert.All(text.vertices, v => Assert.Equal(v.position.y > 0 ? 255 : 0, v.color.r));
    }

    [Fact]
    public void RateStarsFiveRateAndOpenTheMarketLaterCloses()
    {
        RateUI rate = LoadUi<RateUI>();
        RateManager.Instance.ShowRateUI();
        Button[] stars = { rate.Btn_star1, rate.Btn_star2, rate.Btn_star3, rate.Btn_star4, rate.Btn_star5 };
        rate.Btn_star2.onClick.Invoke();
        // Pressing the second star lights that star and every star before it.
        Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f }, stars.Select(s => s.image.color.a));
        rate.Btn_Later.onClick.Invoke();
        Assert.False(rate.gameObject.activeSelf);
        RateManager.Instance.ShowRateUI();
        Assert.False(rate.gameObject.activeSelf); // not asked twice in one day
        // Opening the panel directly skips the once-a-day check, and all five stars show lit.
        UIManager.Instance.Open(RateUI.NAME);
        Assert.All(stars, s => Assert.Equal(1f, s.image.color.a));
        rate.Btn_Confirm.onClick.Invoke();
        Assert.False(rate.gameObject.activeSelf);
        Assert.Equal(1, TestWorld.Count("[sdk] gotoMarket()"));
        // Confirming with five stars opens the market once and saves the rated flag, after which
        // CanShow stays false.
        Assert.Equal(1, PlayerPrefs.GetInt("RateManager__rateSucceed"));
        Assert.False(RateManager.Instance.CanShow());
    }

    [Fact]
    public void RatePromptRulesAndLocalRecord()
    {
        RateUI rate = LoadUi<RateUI>();
        RateManager rm = RateManager.Instance;
        // A level that has never been played reports a score of -1.
        Assert.Equal(-1, LocalRecord.Level_GetScore(5));
        rm.PassStage(5);
        LocalRecord.Level_Unlock(4);
        LocalRecord.Level_Unlock(5);
        rm.PassStage(4);
        // Passing level 4 does not open the prompt, but passing level 5 once both are unlocked
        // does.
        Assert.False(rate.gameObject.activeSelf);
        rm.PassStage(5);
        Assert.True(rate.gameObject.activeSelf);
        UIManager.Instance.Close(RateUI.NAME);
        LocalRecord.Level_Unlock(10);
        rm.PassStage(10);
        Assert.False(rate.gameObject.activeSelf); // asked once a day
        // The next day's launch may ask again, but not for a level already played.
        PlayerPrefs.SetString("RateManager_lastOpenDay", "0_0");
        rm.Init();
        LocalRecord.Level_SaveScore(5, 3);
        LocalRecord.Level_SaveScore(5, 2);
        LocalRecord.Level_Unlock(5);
        // Saving 3 and then 2 keeps the higher score, and unlocking the level again does not reset
        // it.
        Assert.Equal(3, LocalRecord.Level_GetScore(5));
        rm.PassStage(5);
        rm.CompletedP1P2();
        rm.CompletedP1P2();
        // Passing a level that already has a score does not open the prompt, and CompletedP1P2
        // opens it only on the third call.
        Assert.False(rate.gameObject.activeSelf);
        rm.CompletedP1P2();
        Assert.True(rate.gameObject.activeSelf);
        // Fewer than five stars: thanked, not asked again this launch.
        rate.Btn_star4.onClick.Invoke();
        rate.Btn_Confirm.onClick.Invoke();
        // After the four-star rating, a later CompletedP1P2 leaves the prompt closed and the
        // market is never opened.
        rm.CompletedP1P2();
        Assert.False(rate.gameObject.activeSelf);
        Assert.Equal(0, TestWorld.Count("gotoMarket"));
    }
}
