/*
 * Main menu panel. When UIManager first opens it, it wires the start, vibration and remove-ads
 * controls, and on every open it syncs the vibration toggle with VibratorTool's saved state. Start
 * hides the menu and hands control to the game. Remove-ads goes through the purchase manager, and
 * its success callback only logs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuUI : UIBase
{
    public const string NAME = "MenuUI";

    public Button StartBtn;
    public Toggle Tog_Vibrate;
    public Button NoADBtn;
    
    public override void Init()
    {
        base.Init();
        StartBtn.onClick.AddListener(StartGame);
        Tog_Vibrate.onValueChanged.AddListener(OnVibrateState);
        NoADBtn.onClick.AddListener(NoAD);
        // Remove-ads is visible only when the SDK enables both the payment and removead switches
        // and ads are not already removed. Visibility is set once, in Init.
        NoADBtn.gameObject.SetActive(PayState() && !GameADManager.instance.NoAds() && InlandSdkTools.instance.ShowState("removead"));
    }

    private bool PayState()
    {
        if (!InlandSdkTools.instance.ShowState("pay_estimate"))
        {
            return false;
        }

        return true;
    }

    private void NoAD()
    {
        // Once ads are removed, no second purchase is started.
        if (GameADManager.instance.NoAds())
        {
            return;
        }

        PurchaserManager.instance.BuyProductID(PurchaserManager.instance.NoAD.productId, (Product proval) =>
            {
                Debug.Log("去广告购买成功");
            }
        );
    }
    
    private void StartGame()
    {
        gameObject.SetActive(false);
        GameLogic.Game.Instance.StartGame();
    }

    public override void Open()
    {
        base.Open();
        Tog_Vibrate.isOn = VibratorTool.Instance.GetVibatorState();
    }

    private void OnVibrateState(bool state)
    {
        VibratorTool.Instance.SetVibatorState(state);
    }
}
