/*
 * Draws a pulsing flat ring around the ball while the player drags. SetPosition moves the object
 * and fixes a base radius, and Update then grows and shrinks that radius by up to 0.3, rebuilding
 * the ring each frame until Clear stops it. As with the arrow, Init stores the material and Start
 * creates the mesh, so SetPosition and Clear need Start to have run.
 */
using UnityEngine;

public class DrawForceCircle : MonoBehaviour
{
    //sigleton
    private static DrawForceCircle _ins;
    //Component
    MeshFilter meshFilter;
    MeshRenderer meshRender;
    Mesh mesh;
    Material mat;
    //数据
    private float _radius;
    private float scaleFactor;
    /// <summary>
    /// With scaleSpeed at 1 per second, one grow-and-shrink cycle lasts about 0.6 seconds.
    /// </summary>
    private float scaleFactorMax = 0.3f;
    private float scaleSpeed = 1f;
    Color forceColor = new Color(1, 1, 1, .7f);
    private bool isShowing;

    public static DrawForceCircle Init(Material m)
    {
        if (_ins == null)
        {
            GameObject obj = new GameObject("ForceCircleMesh");
            _ins = obj.AddComponent<DrawForceCircle>();
            _ins.mat = m;
        }
        return _ins;
    }

    // Use this for initialization
    void Start()
    {
        mesh = new Mesh();
        meshFilter = this.gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = mesh;

        meshRender = this.gameObject.AddComponent<MeshRenderer>();
        meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRender.receiveShadows = false;
        meshRender.material = mat;
    }

    public void SetPosition(Vector3 start, float radius, float objRadius)
    {
        this.transform.position = start;
        // Only a fifth of the drag beyond the ball counts, e.g. radius 3 and objRadius 0.5 give
        // 0.5 + 2.5 / 5 = 1.0. A drag within 0.25 of objRadius stays inside the 0.05 margin and
        // hides the ring.
        radius = (radius - objRadius) / 5  + objRadius ;

        if (radius <= objRadius + .05f)
        {
            Clear();
            return;
        }

        _radius = radius;
        isShowing = true;

    }

    public void Clear()
    {
        isShowing = false;
        scaleFactor = 0;
        // Resetting the phase and direction makes the next showing grow from the base radius.
        scaleSpeed = 1f;
        mesh.Clear();
    }
    void Update()
    {
        if (isShowing)
        {
            scaleFactor += Time.deltaTime * scaleSpeed;
            // The factor can overshoot 0.3 or dip below 0 by one frame's step before the direction
            // flips.
            if (scaleFactor >= scaleFactorMax)
            {
                scaleSpeed = -scaleSpeed;
            }
            else if (scaleFactor <= 0)
            {
                scaleSpeed = -scaleSpeed;
            }
            float radius = _radius + scaleFactor;
            // The ring's width stays at 0.25 whatever the radius.
            DrawMesh(radius , radius - .25f);
        }
    }

    /// <summary>
    /// Vertices come in outer and inner pairs on the local XZ plane, stepping down from angledegree
    /// by angledegree / segments. Fifty segments give 102 vertices, and the last pair closes the
    /// circle at angle 0.
    /// </summary>
    void DrawMesh(float radius, float innerradius, float angledegree = 360, int segments = 50)
    {
        int length = segments * 2 + 2;
        Vector3[] newVertices = new Vector3[length];
        Color[] newColors = new Color[length];

        float deg = Mathf.Deg2Rad * angledegree;
        float curRad = deg;

        float angleOffset = deg / segments;
        for (int i = 0; i < length; i += 2)
        {
            float x = Mathf.Cos(curRad);
            float z = Mathf.Sin(curRad);
            newVertices[i] = new Vector3(radius * x, 0, radius * z);
            newVertices[i + 1] = new Vector3(innerradius * x, 0, innerradius * z);

            curRad -= angleOffset;

            // Only the outer vertex of each pair gets forceColor. Inner vertices keep the default
            // all-zero colour, so the ring fades toward its centre.
            newColors[i] = forceColor;
        }

        int triangleLength = segments * 6;
        int[] newTriangles = new int[triangleLength];
        int triIndex = 0;
        int vertexIndex = 0;
        // Each step joins the pairs (v, v+1) and (v+2, v+3) into two triangles and advances v by
        // 2, so 50 segments fill 300 indices.
        while (triIndex < triangleLength)
        {
            newTriangles[triIndex] = vertexIndex;
            newTriangles[triIndex + 1] = vertexIndex + 3;
            newTriangles[triIndex + 2] = vertexIndex + 1;

            newTriangles[triIndex + 3] = vertexIndex + 2;
            newTriangles[triIndex + 4] = vertexIndex + 3;
            newTriangles[triIndex + 5] = vertexIndex;

            triIndex += 6;
            vertexIndex += 2;
        }


        mesh.vertices = newVertices;
        mesh.triangles = newTriangles;
        mesh.colors = newColors;

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }


}
