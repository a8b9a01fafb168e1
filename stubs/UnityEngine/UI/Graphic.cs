// A stand-in of the Unity engine's Graphic, MaskableGraphic, Text, Image and VertexHelper (UnityEngine.UI), keeping state only: colour, text, sprite and fill amount; no mesh is built.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The mesh a Graphic would fill; the stand-in builds no mesh.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        private Color m_Color = Color.white;

        /// <summary>Where the engine fills the mesh when it rebuilds it; a subclass may replace it. The stand-in builds no mesh.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
        public int fontSize { get; set; } = 14;

        private string m_Text = "";
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Filled = 3
        }

        public Sprite sprite { get; set; }
        public Type type { get; set; } = Type.Simple;

        /// <summary>How much of a Filled image is shown, 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        private float m_FillAmount = 1f;
    }
}
