// Stand-in for UnityEngine.Resources and ScriptableObject (declarations; loading to come).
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
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { doneFrame = Time.frameCount + 1, asset = Load<T>(path) };
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
