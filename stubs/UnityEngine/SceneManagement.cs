// A stand-in of the Unity engine's UnityEngine.SceneManagement namespace, keeping state only: one empty type, so `using UnityEngine.SceneManagement;` resolves.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }
}
