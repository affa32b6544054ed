// The engine's part: builds the game's two scenes as the scene files would hold them.
using System;
using System.Collections.Generic;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Parents with worldPositionStays false, so position values set afterwards are local to that
    /// parent; a null parent leaves it a root object.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Control<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Every button gets an Image beside it, the image whose alpha show reads to print a button as
    /// dim.
    /// </summary>
    static Button MakeButton(string name, Transform parent)
    {
        return Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    /// <summary>
    /// Panels start inactive, so none of their components wake during the build and show lists none
    /// of them until something activates the panel.
    /// </summary>
    static T Ui<T>(string name, Transform canvas) where T : UIBase
    {
        GameObject go = Make(name, canvas, typeof(T));
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    // Scene 0: the game.
    public static void BuildGame()
    {
        // One root named Main carries every manager and test component; the inactive Prefabs child
        // below it holds the effect templates.
        GameObject main = new GameObject("Main", typeof(FirstSetup), typeof(UIManager), typeof(Game), typeof(LevelManager),
            typeof(LvRandomHandler), typeof(LevelPreLoadHandler), typeof(GradientByMat), typeof(EffectPoolManager), typeof(TestMenu), typeof(Test));
        main.GetComponent<GradientByMat>().OriginMat = new Material((Shader)null);
        GameObject prefabs = Make("Prefabs", main.transform);
        // Only the parent is inactive: the templates keep their own active flag, and since a copy
        // takes its original's flag, a copy placed under an active parent is active and wakes
        // while the templates never do.
        prefabs.SetActive(false);
        EffectPoolManager effects = main.GetComponent<EffectPoolManager>();
        effects.TargetEffect = Make("TargetEffect", prefabs.transform);
        effects.BombEffect = Make("BombEffect", prefabs.transform);

        GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(SphereCollider), typeof(ControllBall), typeof(ControlPlayer), typeof(SpeedCont));
        player.tag = player.name;
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = new Vector3(0, 0.5f, -8);
        player.GetComponent<ControllBall>().forceMaterial = new Material((Shader)null);
        // The TextMesh floating 1.5 above the ball is what show prints as the life text.
        Make("Life", player.transform, typeof(TextMesh)).transform.localPosition = new Vector3(0, 1.5f, 0);
        Make("Model", player.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(RollTheBall));

        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(FightCamera), typeof(SimpleShadowMap));
        // The MainCamera tag is what Camera.main looks for, and show reads the camera position
        // through it.
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(55, 0, 0);
        FightCamera fight = camera.GetComponent<FightCamera>();
        fight.FarPosition = new Vector3(0, 24, -22);
        fight.NearPosition = new Vector3(0, 19, -18);
        SimpleShadowMap shadow = camera.GetComponent<SimpleShadowMap>();
        shadow.baseParent = Make("Shadow Light", null).transform;
        shadow.baseParent.position = new Vector3(0, 12, 0);
        // Turned 90 degrees about x, the light faces straight down from 12 units above the origin.
        shadow.baseParent.eulerAngles = new Vector3(90, 0, 0);
        shadow.playertrans = player.transform;

        // The root is named Canvas, the name show looks up to list the UI.
        Transform canvas = new GameObject("Canvas").transform;
        MenuUI menu = Ui<MenuUI>("MenuUI", canvas);
        menu.StartBtn = MakeButton("StartBtn", menu.transform);
        menu.Tog_Vibrate = Control<Toggle>("Tog_Vibrate", menu.transform);
        menu.NoADBtn = MakeButton("NoADBtn", menu.transform);

        GameUI game = Ui<GameUI>("GameUI", canvas);
        game.Txt_CurLv = Control<Text>("Txt_CurLv", game.transform);
        game.Trans_NextLv = Make("NextLv", game.transform).transform;
        game.Txt_NextLv = Control<Text>("Txt_NextLv", game.Trans_NextLv);
        game.Btn_Skip = MakeButton("Btn_Skip", game.transform);
        // The skip button starts hidden inside the game panel.
        game.Btn_Skip.gameObject.SetActive(false);
        game.Tog_Vibrate = Control<Toggle>("Tog_Vibrate", game.transform);
        game.Img_LvProgress = Control<Image>("Img_LvProgress", game.transform);
        game.CompletedEff = Make("CompletedEff", game.transform);
        game.CompletedEff.SetActive(false);
        Make("CompleteTxt", game.CompletedEff.transform, typeof(Text), typeof(GameUI_CompleteTxtAnim), typeof(Gradient))
            .GetComponent<Text>().text = "Completed!";

        GameOverUI over = Ui<GameOverUI>("GameOverUI", canvas);
        over.Btn_Revival = MakeButton("Btn_Revival", over.transform);
        over.Btn_Continue = MakeButton("Btn_Continue", over.transform);

        SkipUI skip = Ui<SkipUI>("SkipUI", canvas);
        skip.Txt_CurLv = Control<Text>("Txt_CurLv", skip.transform);
        skip.Txt_NextLv = Control<Text>("Txt_NextLv", skip.transform);
        skip.Btn_SkipLv = MakeButton("Btn_SkipLv", skip.transform);
        skip.Btn_Continue = MakeButton("Btn_Continue", skip.transform);

        RateUI rate = Ui<RateUI>("RateUI", canvas);
        Button[] stars = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // Named Btn_star1 to Btn_star5, so index i holds star i+1.
            stars[i] = MakeButton("Btn_star" + (i + 1), rate.transform);
        }
        rate.Btn_star1 = stars[0];
        rate.Btn_star2 = stars[1];
        rate.Btn_star3 = stars[2];
        rate.Btn_star4 = stars[3];
        rate.Btn_star5 = stars[4];
        rate.Btn_Confirm = MakeButton("Btn_Confirm", rate.transform);
        rate.Btn_Later = MakeButton("Btn_Later", rate.transform);

        // UIManager receives the five panels in this order.
        main.GetComponent<UIManager>().UIList = new List<UIBase> { menu, game, over, skip, rate };
    }

    // Scene 1: the vibrator test screen.
    public static void BuildVibratorTest()
    {
        TestVibrator tester = new GameObject("Main", typeof(TestVibrator)).GetComponent<TestVibrator>();
        Transform canvas = new GameObject("Canvas").transform;
        tester.slider_amplitude = Control<Slider>("Slider_Amplitude", canvas);
        // The starting values are set before the listeners below are added, so setting them calls
        // neither handler; later slides do.
        tester.slider_amplitude.value = 137;
        tester.text_sider_amplitude = Control<Text>("Txt_Amplitude", canvas);
        tester.slider_milliseconds = Control<Slider>("Slider_Milliseconds", canvas);
        tester.slider_milliseconds.value = 50;
        tester.text_sider_milliseconds = Control<Text>("Txt_Milliseconds", canvas);
        // The slider's new value is dropped, since the handlers take no argument.
        tester.slider_amplitude.onValueChanged.AddListener(v => tester.OnValueChange_Sider_amplitude());
        tester.slider_milliseconds.onValueChanged.AddListener(v => tester.OnValueChange_Sider_milliseconds());
        MakeButton("StartBtn", canvas).onClick.AddListener(tester.StartVibrator);
    }
}
