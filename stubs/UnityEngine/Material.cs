// Stand-in for the Unity engine's Material and the Substance ProceduralMaterial types.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get; set; }

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset;
            foreach (KeyValuePair<string, Texture> t in source.textures) textures[t.Key] = t.Value;
        }

        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;

        internal virtual Material CopyForRenderer() => new Material(this) { name = name + " (Instance)" };
    }

    public enum ProceduralPropertyType { Boolean = 0, Float = 1, Color3 = 5, Color4 = 6, Enum = 7, Texture = 8 }

    public enum ProceduralCacheSize { Tiny, Medium, Heavy, NoLimit, None }

    public class ProceduralPropertyDescription
    {
        public string name;
        public string label;
        public ProceduralPropertyType type;
        public string[] enumOptions;
    }

    // Keeps the value last set for each input name and the input descriptions the host gives it;
    // no textures are generated.
    public class ProceduralMaterial : Material
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly ProceduralPropertyDescription[] descriptions;

        public ProceduralCacheSize cacheSize { get; set; } = ProceduralCacheSize.Medium;

        public ProceduralMaterial(params ProceduralPropertyDescription[] descriptions)
        {
            this.descriptions = descriptions ?? new ProceduralPropertyDescription[0];
        }
        public ProceduralMaterial(ProceduralMaterial source) : base(source)
        {
            descriptions = source.descriptions;
            cacheSize = source.cacheSize;
            foreach (KeyValuePair<string, object> v in source.values) values[v.Key] = v.Value;
        }

        public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() => (ProceduralPropertyDescription[])descriptions.Clone();

        public void SetProceduralColor(string inputName, Color value) => values[inputName] = value;
        public Color GetProceduralColor(string inputName) => Get<Color>(inputName);
        public void SetProceduralFloat(string inputName, float value) => values[inputName] = value;
        public void SetProceduralEnum(string inputName, int value) => values[inputName] = value;
        public int GetProceduralEnum(string inputName) => Get<int>(inputName);

        /// <summary>
        /// An input that was never set, or was set with another type (a float read as an enum),
        /// reads as the default here, so 0 or a transparent black colour, whereas Unity returns the
        /// value the substance currently holds.
        /// </summary>
        T Get<T>(string inputName) => values.TryGetValue(inputName, out object v) && v is T t ? t : default(T);

        /// <summary>
        /// Both of these methods are empty here. In Unity, RebuildTextures regenerates the
        /// material's textures from the inputs set, and ClearCache frees the cached generated
        /// textures.
        /// </summary>
        public void RebuildTextures() { }
        public void ClearCache() { }

        internal override Material CopyForRenderer() => new ProceduralMaterial(this) { name = name + " (Instance)" };
    }
}
