// Stand-in for Unity's Time, Debug, Application, Screen and script attributes.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A constant here, so the fixed step cannot be changed; in Unity fixedDeltaTime is a
        /// settable property whose default is 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;

        public static float deltaTime { get { return Engine.deltaTime; } }

        public static float time { get { return (float)Engine.time; } }

        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        static void Send(object message, LogType type, string stackTrace = "")
        {
            Application.Log(message == null ? "Null" : message.ToString(), stackTrace, type);
        }

        public static void Log(object message)
        {
            Send(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Send(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Send(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Send(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate = -1;

        /// <summary>
        /// Always Android in this stub; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string identifier { get { return "com.example.flickball"; } }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(message, stackTrace, type);
            }
        }

        public static void Quit()
        {
            // Only sets a flag here; Unity ends the running player and ignores the call in the
            // editor.
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity gives the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
