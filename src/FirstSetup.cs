/*
 * Boots the game. It sets 60 fps, starts ads, opens the menu, loads the first level and shows the
 * banner. Each frame it then ticks the Scheduler and calls the SDK exit when Escape is pressed.
 */
using GameLogic;
using UnityEngine;

public class FirstSetup : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        AdController.Instance.Initialize();
        UIManager.Instance.Open(MenuUI.NAME);
        Game.Instance.FirstLoadGame();
        AdController.Instance.ShowBannerAd();
    }
    void Update()
    {
        Scheduler.Instance.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InlandSdkTools.instance.ExitSDK();
        }
    }

}
