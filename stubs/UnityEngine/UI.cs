// Stand-in for UnityEngine.UI and UnityEngine.Events (declarations; behaviour to come).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        public void AddListener(UnityAction call)
        {
        }

        public void Invoke()
        {
        }
    }

    public class UnityEvent<T0>
    {
        public void AddListener(UnityAction<T0> call)
        {
        }

        public void Invoke(T0 arg0)
        {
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
        public void GetUIVertexStream(List<UIVertex> stream)
        {
        }

        public void Clear()
        {
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
        }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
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
        public bool isOn;
    }

    public class Slider : Behaviour
    {
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        public float value;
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
