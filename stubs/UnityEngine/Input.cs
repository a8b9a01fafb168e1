// A stand-in of the Unity engine's Input: the mouse button and position, set by the host program.
namespace UnityEngine
{
    public static class Input
    {
        static bool pressed, pressedBefore, down;

        public static Vector3 mousePosition;

        /// <summary>Stand-in only: what the host's pointer does; read by the game from the next frame.</summary>
        public static void SetMouse(bool isPressed, Vector3 position)
        {
            pressed = isPressed;
            mousePosition = position;
        }

        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        internal static void BeginFrame()
        {
            down = pressed && !pressedBefore;
            pressedBefore = pressed;
        }

        internal static void Reset()
        {
            pressed = pressedBefore = down = false;
            mousePosition = Vector3.zero;
        }
    }
}
