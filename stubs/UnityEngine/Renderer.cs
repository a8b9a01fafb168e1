// A stand-in of the Unity engine's Renderer, MeshRenderer, SpriteRenderer, TrailRenderer, Projector and TextMesh, keeping state only: they remember what they would draw and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // The copy this renderer made of its shared material; a clone makes its own on first access.
        [System.NonSerialized] private Material ownMaterial;

        /// <summary>The renderer's own material: on first access a copy of the shared material is made for it.</summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (ReferenceEquals(shared, null)) return null;
                if (!ReferenceEquals(shared, ownMaterial))
                {
                    ownMaterial = new Material(shared) { name = shared.name + " (Instance)" };
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
    }

    /// <summary>A projector (the ball's blob shadow): its size.</summary>
    public class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
    }

    /// <summary>3D text: its string, colour and character size. Its visibility is its object's Renderer.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
