// A stand-in of the Unity engine's Canvas, CanvasGroup (UnityEngine) and CanvasScaler (UnityEngine.UI), keeping state only: whether a canvas is shown and a group's alpha.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The root of a UI tree; its contents are shown while it is enabled.</summary>
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        private float m_Alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }
}
