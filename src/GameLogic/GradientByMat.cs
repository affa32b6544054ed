/*
 * Fades renderers between two colours by swapping through precomputed pooled materials rather than
 * recolouring one material. For each colour pair, PrepareGradient builds a list of materials
 * stepping from the first colour to the second, and it queues the object to receive a GradientObj.
 * BeginGradient later gives the cached list to that component, which plays it. RecycleMats returns
 * all the materials to the pool and empties both caches, so pairs must be prepared again
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

namespace GameLogic
{
    public class GradientByMat : MonoSingleton<GradientByMat>
    {

        public Material OriginMat;

        private MaterialPool _materialPool;

        /// <summary>
        /// Number of colour steps per second of fade time.
        /// </summary>
        public int FramePerSecond = 15;

        /// <summary>
        /// Keys keep the pair's order, so A-to-B and B-to-A hold separate lists.
        /// </summary>
        private Dictionary<TwoColor, List<Material>> GradientMap = new Dictionary<TwoColor, List<Material>>(new TwoColorCompare());

        private StringBuilder _stringBuilder = new StringBuilder();

        List<GameObject> _needToAddComp = new List<GameObject>();

        public struct TwoColor : IEquatable<TwoColor>
        {
            public Color color1;
            public Color color2;

            public bool Equals(TwoColor other)
            {
                if (!color1.Equals(other.color1))
                    return false;
                return color2.Equals(other.color2);
            }
        }

        public class TwoColorCompare : IEqualityComparer<TwoColor>
        {
            public bool Equals(TwoColor x, TwoColor y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(TwoColor obj)
            {
                return obj.GetHashCode();
            }
        }


        public override void Init()
        {
            base.Init();
            _materialPool = new MaterialPool(OriginMat, 20);
        }
        void Update()
        {
            if (_needToAddComp.Count > 0)
            {
                // At most three queued objects are handled per frame, always from the front, e.g.
                // ten queued objects take four frames.
                for(int i= Mathf.Min(_needToAddComp.Count,3); i > 0; i--)
                {
                    _needToAddComp[0].AddComponent<GradientObj>();
                    _needToAddComp.RemoveAt(0);
                 }
            }
        }

        public void RecycleMats()
        {
            foreach (var item in GradientMap.Values)
            {
                for (int i = item.Count - 1; i >= 0; i--)
                {
                    _materialPool.Recycle(item[i]);
                }
            }
            GradientMap.Clear();
            _needToAddComp.Clear();
        }

        public void BeginGradient(Renderer renderer, Color from, Color to, float time)
        {
            GameObject obj = renderer.gameObject;
            GradientObj g = obj.GetComponent<GradientObj>();
            if (g == null)
            {
                g = obj.AddComponent<GradientObj>();
                // The component now exists, so the object leaves the queue and Update will not add
                // a second one.
                if (_needToAddComp.Contains(obj))
                {
                    _needToAddComp.Remove(obj);
                }
            }
            // A pair that was never prepared yields null here, and GradientObj then logs an error
            // and does nothing.
            g.BeginGradient(renderer, GetGradientList(from, to), time);
        }

        public void PrepareGradient(Renderer renderer, Color from, Color to, float time)
        {
            TwoColor key = ColorToKey(from, to);

            GameObject obj = renderer.gameObject;
            if (!_needToAddComp.Contains(obj))
            {
                _needToAddComp.Add(obj);
            }

            if (!GradientMap.ContainsKey(key))
            {
                List<Material> mats = new List<Material>();
                // This builds count + 1 materials, including both end colours, e.g. 15 per second
                // over 0.5 seconds gives ceil(7.5) = 8 and 9 materials at 0, 1/8, ... 1. Only the
                // first call for a pair uses its time, and later calls reuse that list.
                int count = Mathf.CeilToInt(FramePerSecond * time);
                for (int i = 0; i <= count; i++)
                {
                    Color color = Color.Lerp(from, to, count == 0 ? 1f : (float)i / count);
                    Material mat = _materialPool.Spawn(true);
                    mat.color = color;
                    mats.Add(mat);
                }
                GradientMap.Add(key, mats);
            }
        }

        List<Material> GetGradientList(Color from, Color to)
        {
            TwoColor key = ColorToKey(from, to);
            if (GradientMap.ContainsKey(key))
            {
                return GradientMap[key];
            }
            else
            {
                return null;
            }
        }

        TwoColor ColorToKey(Color from, Color to)
        {
            return new TwoColor { color1 = from, color2 = to };
        }
    }
}
