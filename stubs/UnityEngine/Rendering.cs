// A stand-in of the Unity engine's UnityEngine.Rendering namespace, keeping state only: one empty type, so `using UnityEngine.Rendering;` resolves.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
    }
}
