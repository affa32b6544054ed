using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game from its start, through scene 0 as the host builds it and the host's typed commands.
public class GameFlowTests
{
    static void Start()
    {
        TestWorld.Load(Scenes.BuildGame);
        TestWorld.Seconds(0.5f);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void StartOpensMenuWithFirstLevelAndBannerAndEscapeExits()
    {
        Start();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotNull(GameObject.Find("Canvas/MenuUI/StartBtn"));
        Assert.NotEmpty(LevelManager.Instance.LevelTargets);
        Assert.Equal(new Vector3(0, 0.5f, -8), ControlPlayer.Instance.transform.position);
        Assert.Contains("Log: [sdk] openBannerADBottom()", TestWorld.Log);
        Program.Run("key Escape");
        Assert.Contains("Log: [sdk] exit()", TestWorld.Log);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MenuStartMovesCameraNearAndShowsLevelLivesAndTakesADrag()
    {
        Start();
        Program.Run("tap Canvas/MenuUI/StartBtn");
        Assert.Equal(FightCamera.Instance.NearPosition, Camera.main.transform.position);
        Assert.Null(GameObject.Find("Canvas/MenuUI"));
        Assert.Equal("1", Text("Canvas/GameUI/Txt_CurLv"));
        Assert.Equal("2", Text("Canvas/GameUI/NextLv/Txt_NextLv"));
        Assert.Equal("5", ControlPlayer.Instance.GetComponentInChildren<TextMesh>().text);
        Program.Drag(new Vector2(540, 700), new Vector2(540, 400));
        Assert.True(ControlPlayer.Instance.GetComponent<Rigidbody>().velocity.z > 1f);
    }

    [Fact]
    public void ShadowMapMakesLightCameraTextureAndWorldToShadow()
    {
        Start();
        Camera light = Camera.main.GetComponent<SimpleShadowMap>()._lightCamera;
        Assert.NotNull(light.targetTexture);
        Assert.Same(light.targetTexture, Shader.GetGlobalTexture("_ShadowTexture"));
        Assert.True(Shader.IsKeywordEnabled("_ReceiveShadow"));
        Assert.Equal(light.projectionMatrix * light.worldToCameraMatrix, Shader.GetGlobalMatrix("_WorldToShadow"));
    }

    [Fact]
    public void ReloadBuildsTheSceneAnewAndTheGameStartsAgain()
    {
        Start();
        LevelManager before = LevelManager.Instance;
        Program.Run("tap Canvas/MenuUI/StartBtn");
        Program.Run("gui Reload");
        Assert.NotSame(before, LevelManager.Instance);
        Assert.NotNull(GameObject.Find("Canvas/MenuUI/StartBtn"));
        Assert.NotEmpty(LevelManager.Instance.LevelTargets);
    }
}
