// Stand-in for the Unity player loop: waking, messages, the frame, coroutines, copies and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        internal static event Action<float> tweenUpdate;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static int _building;
        internal static bool makingAsset;
        internal static double time;
        internal static double fixedTime;
        internal static float deltaTime = 1f / 60f;
        internal static int frameCount;
        internal static bool inFrame;
        internal static int pendingScene = -1;

        internal static bool building { get { return _building > 0; } }

        public static bool QuitRequested { get; internal set; }

        internal static List<GameObject> SceneObjects()
        {
            return sceneObjects.FindAll(go => !go.destroyed);
        }

        // Runs the host's scene builder with waking held back, then wakes every object in creation order.
        public static void Build(Action builder)
        {
            int first = sceneObjects.Count;
            _building++;
            try
            {
                builder();
            }
            finally
            {
                _building--;
            }
            WakeNew(first);
        }

        static void WakeNew(int first)
        {
            foreach (GameObject go in sceneObjects.GetRange(first, sceneObjects.Count - first))
            {
                WakeObject(go);
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            WakeObject(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                WakeTree(child.gameObject);
            }
        }

        // Called after go stopped being active in the hierarchy: disables what was awake in it.
        internal static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.coroutines.Clear();
                }
                if (c.awoken && c is Behaviour b && b.enabled)
                {
                    Call(c, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    SleepTree(child.gameObject);
                }
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        // Sends a message by name, as the engine does: the most derived declaration, any access.
        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine != null && co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                mb.coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            // Only WaitForSeconds and AsyncOperation make a coroutine wait longer; any other
            // yielded value, a nested Coroutine included, resumes it next frame, whereas Unity
            // waits for a yielded Coroutine to finish.
            co.resumeAt = current is WaitForSeconds w ? time + w.seconds : 0;
            co.waitFor = current as AsyncOperation;
        }

        internal static void Later(Action action)
        {
            later.Add(new KeyValuePair<int, Action>(frameCount + (inFrame ? 1 : 0), action));
        }

        static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.destroyed && (!activeOnly || go.activeInHierarchy))
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && c.awoken && !c.destroyed)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours(true))
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    Call(mb, message);
                }
            }
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours(true))
                {
                    if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                    {
                        mb.started = true;
                        any = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (MonoBehaviour mb in Behaviours(false))
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (mb.coroutines.Contains(co) && time >= co.resumeAt - 1e-9 && (co.waitFor == null || co.waitFor.isDone))
                    {
                        Step(mb, co);
                    }
                }
                foreach (KeyValuePair<string, double> inv in mb.invokes.ToArray())
                {
                    if (time >= inv.Value - 1e-9 && !mb.destroyed && mb.invokes.Remove(inv))
                    {
                        Call(mb, inv.Key);
                    }
                }
            }
            foreach (KeyValuePair<int, Action> due in later.ToArray())
            {
                if (due.Key <= frameCount)
                {
                    later.Remove(due);
                    due.Value();
                }
            }
        }

        // One frame of the player loop: Start, fixed steps with physics, Update, coroutines, tweens, LateUpdate and OnGUI.
        public static void RunFrame()
        {
            inFrame = true;
            // What the host destroyed between frames goes first, as if done in the last frame.
            DestroyQueued();
            RunStarts();
            // Each frame advances by a fixed step, 1/targetFrameRate or 1/60 s, not by wall-clock
            // time as in Unity; half a second at 60 is 30 frames, each with one 1/50 s fixed step
            // or none when fixedDeltaTime is 0.02.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            double end = time + dt;
            while (fixedTime + Time.fixedDeltaTime <= end + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                time = fixedTime;
                deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            time = end;
            deltaTime = dt;
            Broadcast("Update");
            RunCoroutines();
            if (tweenUpdate != null)
            {
                tweenUpdate(dt);
            }
            Broadcast("LateUpdate");
            // OnGUI runs once a frame here; Unity calls it for each GUI event, at least a layout
            // and a repaint pass per frame.
            Broadcast("OnGUI");
            GUI.clicked = null;
            DestroyQueued();
            Input.EndFrame();
            frameCount++;
            inFrame = false;
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                SceneManagement.SceneManager.LoadScene(scene);
            }
        }

        public static void RunFrames(float seconds)
        {
            for (double end = time + seconds - 1e-6; time < end;)
            {
                RunFrame();
            }
        }

        // End of the program: every awake behaviour hears OnApplicationQuit.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours(false))
            {
                Call(mb, "OnApplicationQuit");
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    SleepTree(go);
                }
                DestroyTree(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (o is Component c)
            {
                if (c.awoken && c is Behaviour b && b.isActiveAndEnabled)
                {
                    Call(c, "OnDisable");
                }
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            sceneObjects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        // Copies a GameObject tree with its components; references inside the tree point to the copies.
        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            int first = sceneObjects.Count;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject copy;
            _building++;
            try
            {
                copy = CopyObject(original, map, pairs);
                foreach (Component[] pair in pairs)
                {
                    CopyFields(pair[0], pair[1], map);
                }
                copy.transform.SetParent(parent, false);
            }
            finally
            {
                _building--;
            }
            WakeNew(first);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(original.name);
            map[original] = copy;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            map[original.transform] = copy.transform;
            pairs.Add(new Component[] { original.transform, copy.transform });
            foreach (Component c in original.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = copy.AddComponent(c.GetType());
                map[c] = cc;
                pairs.Add(new Component[] { c, cc });
            }
            foreach (Transform child in original.transform.children)
            {
                CopyObject(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                    {
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
                    }
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (v is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, copy, map);
                return copy;
            }
            // Any other value is shared by reference with the original; Unity does not serialize
            // such a field, so its Instantiate leaves the copy with the field's initial value.
            return v;
        }
    }
}
