// Stand-in for UnityEngine.Resources and ScriptableObject: assets read from JSON and image files under Resources/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Each call builds a new object from the file, while Unity returns the same asset
            // instance for repeated loads of one path.
            if (typeof(T) == typeof(Sprite))
            {
                return File.Exists(file + ".png") ? new Sprite { name = Path.GetFileName(path) } as T : null;
            }
            if (!File.Exists(file + ".json"))
            {
                return null;
            }
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement;
            if (typeof(T) == typeof(GameObject))
            {
                return BuildPrefab(json) as T;
            }
            Object asset = (Object)Value(json, typeof(T), null);
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Loads at once, on the calling frame, while Unity loads in the background.
            return new ResourceRequest { doneFrame = Time.frameCount + 1, asset = Load<T>(path) };
        }

        /// <summary>
        /// Does nothing, while Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        // Builds the tree as an asset (not in the scene, never woken), then sets the component fields,
        // so that "#Path" references may point anywhere in the tree.
        static GameObject BuildPrefab(JsonElement json)
        {
            List<KeyValuePair<Component, JsonElement>> fills = new List<KeyValuePair<Component, JsonElement>>();
            Engine.makingAsset = true;
            GameObject root;
            try
            {
                root = MakeObject(json, null, fills);
            }
            finally
            {
                Engine.makingAsset = false;
            }
            foreach (KeyValuePair<Component, JsonElement> fill in fills)
            {
                Fill(fill.Key, fill.Value, root.transform);
            }
            return root;
        }

        static GameObject MakeObject(JsonElement json, Transform parent, List<KeyValuePair<Component, JsonElement>> fills)
        {
            GameObject go = new GameObject((string)Get(json, "name", typeof(string), "GameObject"));
            Transform t = go.transform;
            t.SetParent(parent, false);
            go.tag = (string)Get(json, "tag", typeof(string), go.tag);
            go.layer = LayerMask.NameToLayer((string)Get(json, "layer", typeof(string), "Default"));
            go.SetActive((bool)Get(json, "active", typeof(bool), true));
            t.localPosition = (Vector3)Get(json, "position", typeof(Vector3), Vector3.zero);
            t.localRotation = (Quaternion)Get(json, "rotation", typeof(Quaternion), Quaternion.identity);
            t.localScale = (Vector3)Get(json, "scale", typeof(Vector3), Vector3.one);
            foreach (JsonElement c in Items(json, "components"))
            {
                fills.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
            }
            foreach (JsonElement child in Items(json, "children"))
            {
                MakeObject(child, t, fills);
            }
            return go;
        }

        static object Get(JsonElement json, string key, Type t, object fallback)
        {
            return json.TryGetProperty(key, out JsonElement v) ? Value(v, t, null) : fallback;
        }

        static IEnumerable<JsonElement> Items(JsonElement json, string key)
        {
            return json.TryGetProperty(key, out JsonElement v) ? v.EnumerateArray() : (IEnumerable<JsonElement>)new JsonElement[0];
        }

        static Type FindType(string name)
        {
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = found ?? a.GetType(name);
            }
            // An assembly the game references loads only once used (DOTween before any tween).
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName n in a.GetReferencedAssemblies())
                {
                    found = found ?? Type.GetType(name + ", " + n.FullName);
                }
            }
            return found;
        }

        // Sets the public fields or properties named by the keys of json.
        static void Fill(object o, JsonElement json, Transform root)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo f = o.GetType().GetField(p.Name);
                if (f != null)
                {
                    f.SetValue(o, Value(p.Value, f.FieldType, root));
                }
                else if (p.Name != "type")
                {
                    PropertyInfo prop = o.GetType().GetProperty(p.Name);
                    prop.SetValue(o, Value(p.Value, prop.PropertyType, root));
                }
            }
        }

        static object Value(JsonElement v, Type t, Transform root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return v.GetBoolean();
                case JsonValueKind.Number:
                    return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    string s = v.GetString();
                    return t.IsEnum ? Enum.Parse(t, s) : s.StartsWith("#") && t != typeof(string) ? Reference(root, s.Substring(1), t) : s;
                case JsonValueKind.Array:
                    return ReadArray(v, t, root);
            }
            // An object: a material, a ScriptableObject or a [Serializable] class, filled by its keys.
            object o = t == typeof(Material) ? new Material((Shader)null) : Activator.CreateInstance(t, true);
            Fill(o, v, root);
            return o;
        }

        static object ReadArray(JsonElement v, Type t, Transform root)
        {
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color))
            {
                float[] f = { 0, 0, 0, 1 };
                for (int i = 0; i < v.GetArrayLength(); i++)
                {
                    f[i] = v[i].GetSingle();
                }
                if (t == typeof(Color))
                {
                    return new Color(f[0], f[1], f[2], f[3]);
                }
                return t == typeof(Vector2) ? new Vector2(f[0], f[1]) : t == typeof(Vector3) ? new Vector3(f[0], f[1], f[2]) : (object)Quaternion.Euler(f[0], f[1], f[2]);
            }
            // An array, or a List<T> made from one.
            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            Array a = Array.CreateInstance(et, v.GetArrayLength());
            for (int i = 0; i < a.Length; i++)
            {
                a.SetValue(Value(v[i], et, root), i);
            }
            return t.IsArray ? a : Activator.CreateInstance(t, a);
        }

        // "#Child/Path" inside the prefab ("#" alone is its root): the object, or its component of type t.
        static object Reference(Transform root, string path, Type t)
        {
            Transform target = path.Length == 0 ? root : root.Find(path);
            return t.IsAssignableFrom(typeof(GameObject)) ? target.gameObject : (object)target.gameObject.GetComponent(t);
        }
    }
}
