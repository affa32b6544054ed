// Stand-in for UnityEngine.Input: the host feeds touches and key presses frame by frame.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] _touches = new Touch[0];
        static KeyCode _keyDown;

        public static int touchCount { get { return _touches.Length; } }

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        /// <summary>
        /// Only one key per frame is held, and a second PressKey replaces the first, whereas Unity
        /// reports each key pressed in that frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _keyDown == key;
        }

        // The host's finger for the next frame: one touch at a screen position, or none.
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            _touches = new Touch[] { new Touch { position = position, phase = phase } };
        }

        public static void PressKey(KeyCode key)
        {
            _keyDown = key;
        }

        internal static void EndFrame()
        {
            _keyDown = KeyCode.None;
            if (_touches.Length > 0 && (_touches[0].phase == TouchPhase.Ended || _touches[0].phase == TouchPhase.Canceled))
            {
                _touches = new Touch[0];
            }
        }
    }
}
