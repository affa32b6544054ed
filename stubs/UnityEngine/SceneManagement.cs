// Stand-in for UnityEngine.SceneManagement and the immediate-mode GUI button.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        static int _active;

        // The host's part: what builds the scene of each build index.
        public static void AddScene(int buildIndex, Action builder)
        {
            _builders[buildIndex] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = _active };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.inFrame)
            {
                Engine.pendingScene = sceneBuildIndex;
                return;
            }
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            _active = sceneBuildIndex;
            Engine.Build(_builders[sceneBuildIndex]);
        }
    }
}

namespace UnityEngine
{
    public static class GUI
    {
        internal static string clicked;

        public static bool Button(Rect position, string text)
        {
            return clicked == text;
        }

        // The host clicks a button by its text; it answers true in the next OnGUI pass.
        public static void Click(string text)
        {
            clicked = text;
        }
    }
}
