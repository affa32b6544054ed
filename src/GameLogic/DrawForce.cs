/*
 * Builds the aim arrow as a seven-vertex mesh running from a start point toward the drag end: a
 * narrow shaft with a triangular head, rebuilt on every SetPosition call. Init creates the single
 * object and stores the material, while Start later adds the filter and renderer and creates the
 * mesh, so SetPosition and Clear need Start to have run. The two start vertices are transparent
 * and the rest opaque white, so the shaft fades in from the start point.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameLogic
{
    public class DrawForce : MonoBehaviour
    {
        //四方头
        /// <summary>
        /// 
        /// 5---6
        /// 
        /// 3---4
        /// 
        /// 1---2
        /// 
        ///  A(start)
        /// 
        /// </summary>

        //sigleton
        private static DrawForce _ins;
        //Component
        MeshFilter meshFilter;
        MeshRenderer meshRender;
        Mesh mesh;
        Material mat;
        //数据
        List<Vector3> points = new List<Vector3>();
        /// <summary>
        /// Alpha zero, given only to p1 and p2 at the start edge of the shaft.
        /// </summary>
        Color forceColor = new Color(1,1,1,0);
        Color forceColor2 = Color.white;

        public static DrawForce Init(Material m)
        {
            if (_ins == null)
            {
                GameObject obj = new GameObject("ForceMesh");
                _ins = obj.AddComponent<DrawForce>();
                _ins.mat = m;
            }
            return _ins;
        }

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

        /// <summary>
        /// The arrow covers 80% of the drag, e.g. a 5-unit drag gives a 4-unit shaft, and the head
        /// tip sits a further 0.5 past that. The side vector is horizontal and perpendicular to the
        /// drag, and widths follow startRadius, e.g. radius 0.6 gives a shaft half-width of 0.2 and
        /// a head half-width of 0.4. The head's base shares the shaft's far end.
        /// </summary>
        public void SetPosition(Vector3 start, Vector3 end, float startRadius)
        {
            float distance = (end - start).magnitude;
            Vector3 dir = (end - start).normalized;
            distance *= 0.8f;
            end = start + dir * distance;
            Vector3 cross = Vector3.Cross(dir, Vector3.up);

            float dirHor = startRadius / 3;
            Vector3 p1 = start + cross * dirHor;
            Vector3 p2 = start - cross * dirHor;
            Vector3 p3 = p1 + dir * distance;
            Vector3 p4 = p2 + dir * distance;
            Vector3 p5 = end + cross * startRadius / 1.5f;
            Vector3 p6 = end - cross * startRadius / 1.5f;
            Vector3 p7 = end + dir * 0.5f;
            points.Clear();
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            points.Add(p4);
            points.Add(p5);
            points.Add(p6);
            points.Add(p7);
            DrawMesh();
        }

        public void Clear()
        {
            mesh.Clear();
        }

        void DrawMesh()
        {
            mesh.Clear();

            Vector3[] newVertices = new Vector3[]
            {
            points[0],points[1],points[2],
            points[3],points[4],points[5],
            points[6]
            };

            // Triangles 3-1-2 and 1-0-2 fill the shaft between its start edge (0, 1) and far edge
            // (2, 3), and 6-5-4 is the head, with vertex 6 as its tip.
            int[] newTriangles = new int[]
            {
                3,1,2,1,0,2,
                6,5,4
            };

            Color[] newColors = new Color[]
            {
            forceColor,forceColor,forceColor2,
            forceColor2,forceColor2,forceColor2,
            forceColor2
            };

            mesh.vertices = newVertices;
            mesh.triangles = newTriangles;

            mesh.colors = newColors;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
        }

        void OnDestroy()
        {
            _ins = null;
        }
    }
}
