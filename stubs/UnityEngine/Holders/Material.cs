// Stand-in for the Unity engine: Material (shader and named colours) and Shader (a name).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        // The main colour is the "_Color" property; white when never set.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : (name == "_Color" ? Color.white : Color.clear);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            colors.Clear();
            foreach (KeyValuePair<string, Color> pair in source.colors)
            {
                colors[pair.Key] = pair.Value;
            }
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always makes a new Shader carrying the given name, unlike Unity, which returns null
            // for a shader it cannot find.
            return new Shader { name = name };
        }
    }
}
