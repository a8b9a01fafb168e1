// A stand-in of the Unity engine's Material, Shader, Texture, Texture2D and Sprite, keeping state only: a material keeps its property values by name and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The shader of that name; the same object each time for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }

        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A sprite: a blank placeholder, told apart only by its identity and name.</summary>
    public class Sprite : Object
    {
        public Sprite() { }
    }

    /// <summary>A material: its shader and its properties (colours, floats, textures, texture scales) by name.</summary>
    public class Material : Object
    {
        public Shader shader;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the source material, with its own copies of every property.</summary>
        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) throw new System.ArgumentNullException(nameof(source));
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            textureScales = new Dictionary<string, Vector2>(source.textureScales);
        }

        /// <summary>The main colour, the "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string name) =>
            colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || textureScales.ContainsKey(name);

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.clear;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;

        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }
        public Vector2 GetTextureScale(string name) => textureScales.TryGetValue(name, out Vector2 value) ? value : new Vector2(1f, 1f);
    }
}
