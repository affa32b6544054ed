/*
 * Renders a projected shadow map every frame. A hidden orthographic camera under baseParent draws
 * the player, target and LevelObj layers with the caster material's shader into a 2048 by 2048
 * single-channel texture. That texture and the camera's world-to-shadow matrix are published as
 * shader globals. The _ReceiveShadow keyword is switched on when the camera is created, so
 * receiving shaders start sampling. Setup is lazy in LateUpdate: material first, then camera, then
 * texture. OnDestroy turns the keyword off and frees the texture.
 */
using UnityEngine;

/// <summary>
/// 阴影渲染
/// </summary>
[RequireComponent(typeof(Camera))]
public class SimpleShadowMap : MonoBehaviour
{
    public Camera _lightCamera;
    /// <summary>
    /// Limits the material load to the first LateUpdate, whatever the result.
    /// </summary>
    bool matsLoaded = false;
    RenderTexture rt;
    public Material shadowCasterMat;


    //阴影投射材质的路径
    string shadowCasterMatPath = "Materials/testshadow";

    //阴影投射平面的挂靠
    public Transform baseParent;
    //计算光源的目标对象-本身
    public Transform playertrans;
    //光源相对于Player的位置-相对于Player的子对象的
    public Vector3 lightLocalPosition2Player = new Vector3(1, 5, 2);
    //光源相对于Camera.main的位置-相对于Camera.main的子对象的 
    Vector3 lightLocalPosition2MainCamera = Vector3.zero;

    //阴影器参数渲染器大小
    public float orthographicSize = 8f;
    //剪裁-近面
    public float nearClipPlane = 0.3f;
    //剪裁-远面
    public float farClipPlane = 20f;

    //阴影强度
    public float intensity = 0.3f;
    private void OnDestroy()
    {
        // Receivers stop sampling before the texture they read is destroyed.
        Shader.DisableKeyword("_ReceiveShadow");
        _lightCamera = null;
        if (rt)
        {
            Object.Destroy(rt);
        }
    }
    private void Awake()
    {
        // Receivers stay unshadowed until CreateLightCamera enables the keyword. Intensity is
        // pushed only here, so later changes to the field have no effect.
        Shader.DisableKeyword("_ReceiveShadow");
        //采样的强度
        Shader.SetGlobalFloat("_ShadowIntensity", intensity);
        
    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    //创建光源相机
    public Camera CreateLightCamera() //创建一个灯光投射到地面上的阴影相机
    {
        GameObject go = new GameObject("Shadow Camera");
        Camera lightCamera = go.AddComponent<Camera>();

        // One bit per layer index, ORed together. Example: layers 8, 9 and 10 give 256 | 512 |
        // 1024 = 1792.
        lightCamera.cullingMask = 1 << LayerMask.NameToLayer(Const.LayerName.Player) | 1 << LayerMask.NameToLayer(Const.LayerName.LevelTarget)| 1 << LayerMask.NameToLayer("LevelObj");
        lightCamera.backgroundColor = Color.white;
        lightCamera.clearFlags = CameraClearFlags.SolidColor;
        lightCamera.orthographic = true;
        // These three clip values are replaced on every LateUpdate by orthographicSize,
        // nearClipPlane and farClipPlane.
        lightCamera.orthographicSize = 6;
        lightCamera.nearClipPlane = 0.3f;
        lightCamera.farClipPlane = 30;
        lightCamera.useOcclusionCulling = false;
        lightCamera.allowHDR = false;
        lightCamera.allowMSAA = false;
        // Disabled so Unity does not render it on its own; LateUpdate renders it manually with
        // RenderWithShader.
        lightCamera.enabled = false;
        Shader.EnableKeyword("_ReceiveShadow");

        return lightCamera;
    } //创建灯光投射到地面上的阴影相机
    RenderTexture CreateTextureFor(Camera cam) //创建纹理
    {
        //判断平台是否支持该渲染纹理格式
        RenderTextureFormat format = RenderTextureFormat.R8;
        // Falls back to the default format where single-channel R8 render targets are unsupported.
        if (!SystemInfo.SupportsRenderTextureFormat(format))
        {
            format = RenderTextureFormat.Default;
        }

        // A depth value of 0 means the texture gets no depth buffer.
        rt = new RenderTexture(2048, 2048, 0, format);
        // DontSave keeps the texture out of scene saving and asset unloading, so OnDestroy has to
        // free it itself.
        rt.hideFlags = HideFlags.DontSave;
        Shader.SetGlobalTexture("_ShadowTexture", rt); //设置全局阴影纹理


        return rt;
    } 

    public void LateUpdate()
    {
        if (!matsLoaded)
        {
            LoadMaterial();
            matsLoaded = true;
        }

        // Without a caster material, no camera or texture is created and nothing renders.
        if (shadowCasterMat == null ) {
            return;
        }

        //如果_LightCamera为空，则开始创建灯光相机
        if (_lightCamera == null && Camera.main != null)
        {
            // Created only once a main camera exists. It sits at baseParent's origin with identity
            // rotation, so baseParent's transform sets the light's position and direction.
            _lightCamera = CreateLightCamera();
            _lightCamera.transform.parent = baseParent;
            _lightCamera.transform.localPosition = new Vector3(0, 0, 0);
            _lightCamera.transform.localRotation = new Quaternion(0, 0, 0, 1);
        }
        if (_lightCamera == null)
        {
            return;
        }

        //如果相机的目标渲染纹理rt为空，则开始进行渲染纹理的创建
        if (_lightCamera.targetTexture == null)
        {
            // Runs only while the camera has no target. CreateTextureFor also stores the texture
            // as _ShadowTexture.
            _lightCamera.targetTexture = CreateTextureFor(_lightCamera);
        }

        //通过相关调整来设置灯光相机的剪裁空间的各个参数
        _lightCamera.orthographicSize = orthographicSize;
        _lightCamera.nearClipPlane = nearClipPlane;
        _lightCamera.farClipPlane = farClipPlane;

        //角色跟随的主相机
        Camera mc = Camera.main;
        if (!mc)
        {
            return;
        }

        //主相机与Camera.main不同时，把灯光相机挂到主相机下
        if (mc != Camera.main)
        {
            //重新挂靠
            _lightCamera.transform.parent = mc.transform;
            //重设相对位置
            _lightCamera.transform.localPosition = lightLocalPosition2MainCamera;
        }

        // An empty replacement tag draws every object the camera sees with the caster shader.
        _lightCamera.RenderWithShader(shadowCasterMat.shader, string.Empty); //着色阴影

        // Converts the projection to the graphics API's clip-space conventions before it is
        // combined with the view matrix.
        var gpuv = GL.GetGPUProjectionMatrix(_lightCamera.projectionMatrix, false); //获取图形处理单元的投影矩阵
        // Projection times view maps world positions into the shadow camera's clip space, which
        // receivers use to find their texel.
        Shader.SetGlobalMatrix("_WorldToShadow", gpuv * _lightCamera.worldToCameraMatrix); //将信息传递到专门的图形处理单元进行存储
    }



    private void LoadMaterial()
    {
        // Instantiating clones the loaded material, so later changes do not touch the asset.
        if (shadowCasterMat == null)
            shadowCasterMat = Object.Instantiate(Resources.Load<Material>(shadowCasterMatPath));
    }
}
