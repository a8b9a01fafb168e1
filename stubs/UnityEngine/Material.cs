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
        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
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

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.clear;

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }
    }
}
