// A stand-in of the Unity engine's RectTransform: the Transform of a UI object, with its anchored position and size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta;
    }
}
