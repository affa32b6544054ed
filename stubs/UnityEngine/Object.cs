// Stand-in for UnityEngine.Object: names, destroyed-as-null, Instantiate, Destroy and scene look-ups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            // Still readable after the object is destroyed, unlike Unity, which throws a
            // MissingReferenceException.
            get { return _name; }
            set { _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            // Null equals a destroyed object; two distinct objects never equal each other.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Uses the short type name, as in "Cube (GameObject)", where Unity prints the full
            // name, as in "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        // Makes a copy of this asset that is not a GameObject or component (materials and the like).
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)Activator.CreateInstance(GetType(), true);
            Engine.CopyFields(this, copy, null);
            copy.name = name;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return Engine.CloneTree(go, parent) as T;
            }
            if (original is Component c)
            {
                GameObject copy = Engine.CloneTree(c.gameObject, parent);
                return copy.GetComponents<Component>()[c.gameObject.components.IndexOf(c)] as T;
            }
            return (T)original.CloneAsset();
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && c)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }
}
