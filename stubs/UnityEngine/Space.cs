// A stand-in of the Unity engine's Space: the frame a Transform rotation is given in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
