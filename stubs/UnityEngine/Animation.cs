// A stand-in of the Unity engine's Animation and AnimationState, keeping no state: it takes the calls and moves nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            if (animation == null) return false;
            return true;
        }

        /// <summary>The state of the clip of that name; the stand-in keeps none, so each use gets a fresh one.</summary>
        public AnimationState this[string name] => new AnimationState();
    }

    [System.Serializable]
    public class AnimationState
    {
        public float speed = 1f;
    }
}
