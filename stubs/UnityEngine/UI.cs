// Stand-in for UnityEngine.UI and UnityEngine.Events: controls, events and a graphic's simple mesh.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call)
        {
            _calls += call;
        }

        public void Invoke(T0 arg0)
        {
            _calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _verts;

        internal VertexHelper(List<UIVertex> verts)
        {
            _verts = verts;
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_verts);
        }

        public void Clear()
        {
            _verts.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            _verts.AddRange(verts);
        }
    }

    public class Graphic : Behaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            // Rebuilds the mesh at once here; Unity's Graphic only marks its vertices dirty and
            // rebuilds at the next canvas update.
            set { _color = value; Rebuild(); }
        }

        // The mesh as drawn: a unit quad in the graphic's own space as a triangle stream, after the mesh effects.
        public List<UIVertex> vertices { get; private set; } = new List<UIVertex>();

        private void OnEnable()
        {
            Rebuild();
        }

        internal void Rebuild()
        {
            List<UIVertex> verts = new List<UIVertex>();
            foreach (Vector2 p in new[] { new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, -0.5f) })
            {
                verts.Add(new UIVertex { position = new Vector3(p.x, p.y, 0), color = _color });
            }
            VertexHelper vh = new VertexHelper(verts);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                effect.ModifyMesh(vh);
            }
            vertices = verts;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value; Rebuild(); }
        }
    }

    public class Image : Graphic
    {
        /// <summary>
        /// A plain field here that keeps any value; Unity clamps fillAmount to 0..1 and marks the
        /// mesh dirty.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Toggle : Behaviour
    {
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
        [SerializeField] private bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Behaviour
    {
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        [SerializeField] private float _value;

        public float value
        {
            get { return _value; }
            set
            {
                // Not clamped here; Unity's Slider clamps value to minValue..maxValue, 0..1 by
                // default, and rounds it when wholeNumbers is set.
                if (_value != value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public abstract class BaseMeshEffect : Behaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
