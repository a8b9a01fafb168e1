// A stand-in of the Unity engine's Time: a fixed frame of 1/60 s, advanced by the stand-in's Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 1f / 60f;

        internal static double now;
        internal static int frames;

        public static float time => (float)now;
        public static float deltaTime => FrameTime;
    }
}
