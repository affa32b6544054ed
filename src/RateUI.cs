/*
 * Rating dialog with five star buttons, a confirm button and a later button. Each open resets the
 * selection to five stars. Confirming with exactly five stars records a permanent success in
 * RateManager and opens the store through the SDK. Any lower count only blocks the dialog for this
 * launch. Both buttons close the panel through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUI : UIBase
{
    public const string NAME = "RateUI";

    public Button Btn_Confirm;
    public Button Btn_Later;
    public Button Btn_star1;
    public Button Btn_star2;
    public Button Btn_star3;
    public Button Btn_star4;
    public Button Btn_star5;

    /// <summary>
    /// Selected star count, from 1 to 5. Open resets it to 5.
    /// </summary>
    private int _curStarNum = 5;
    
    public override void Init()
    {
        base.Init();
        BindingBtnEvent();
    }

    public override void Open()
    {
        base.Open();
        _curStarNum = 5;
        SetStarState();
    }

    public override void Close()
    {
        base.Close();
    }

    private void BindingBtnEvent()
    {
        Btn_Later.onClick.AddListener(BtnEvnt_Later);
        Btn_Confirm.onClick.AddListener(BtnEvnt_Confirm);

        Btn_star1.onClick.AddListener(() => { ClickStar(1); });
        Btn_star2.onClick.AddListener(() => { ClickStar(2); });
        Btn_star3.onClick.AddListener(() => { ClickStar(3); });
        Btn_star4.onClick.AddListener(() => { ClickStar(4); });
        Btn_star5.onClick.AddListener(() => { ClickStar(5); });
    }

    private void BtnEvnt_Later()
    {
        // Closing via later sets no RateManager flag, but ShowRateUI has already marked the day as
        // shown.
        UIManager.Instance.Close(NAME);
    }

    private void BtnEvnt_Confirm()
    {
        // Four stars or fewer never reach the store.
        if (_curStarNum == 5)
        {
            RateManager.Instance.RateSucceed();
            openAPPinMarket(Application.identifier);
        }
        else
        {
            RateManager.Instance.RateOnce();
        }
        UIManager.Instance.Close(NAME);
    }

    private void ClickStar(int star)
    {
        _curStarNum = star;
        SetStarState();
    }

    private void SetStarState()
    {
        // A star is lit when its index is at most the selection, e.g. 3 lights stars 1 to 3 and
        // hides 4 and 5.
        SetSingleStar(Btn_star1, _curStarNum >= 1);
        SetSingleStar(Btn_star2, _curStarNum >= 2);
        SetSingleStar(Btn_star3, _curStarNum >= 3);
        SetSingleStar(Btn_star4, _curStarNum >= 4);
        SetSingleStar(Btn_star5, _curStarNum >= 5);
    }

    private void SetSingleStar(Button btn, bool state)
    {
        // Unlit stars get zero alpha, so they vanish instead of turning grey.
        btn.image.color = state ? Color.white : new Color(1, 1, 1, 0);
    }
    
    private void openAPPinMarket(string appid)
    {
        // The appid argument is not used; the SDK call alone picks the store page.
        InlandSdkTools.instance.GotoMarket();
    }
}
