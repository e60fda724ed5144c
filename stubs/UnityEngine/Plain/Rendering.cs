// Stand-in for the engine's rendering types (engine not available here); plain: they keep the values set and render nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderer and MeshFilter hand out their own copies of the materials and mesh on first access,
    /// and the array properties take and give copies, so changing what one object got leaves the
    /// shared asset alone.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        [NonSerialized] private bool _materialsInstanced;

        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;

        public Material sharedMaterial
        {
            get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
            set
            {
                Material[] materials = _sharedMaterials.Length > 0 ? (Material[])_sharedMaterials.Clone() : new Material[1];
                materials[0] = value;
                _sharedMaterials = materials;
                _materialsInstanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_sharedMaterials.Clone(); }
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                _materialsInstanced = false;
            }
        }

        // Like the engine, the first access gives this renderer its own copy of its materials; a
        // renderer without any gets a blank one (the art that is not here).
        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!_materialsInstanced)
                {
                    Material[] materials = _sharedMaterials.Length > 0 ? (Material[])_sharedMaterials.Clone() : new Material[1];
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i] = materials[i] == null ? new Material() : new Material(materials[i]);
                        materials[i].name += " (Instance)";
                    }
                    _sharedMaterials = materials;
                    _materialsInstanced = true;
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set { sharedMaterials = value; }
        }

        /// <summary>
        /// A box of zero size at the transform position, unlike Unity, which encloses the drawn
        /// geometry in world space.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public void SetVertexCount(int pCount)
        {
            Array.Resize(ref _positions, Mathf.Max(pCount, 0));
        }

        public void SetPosition(int pIndex, Vector3 pPosition)
        {
            if (pIndex >= 0 && pIndex < _positions.Length)
            {
                _positions[pIndex] = pPosition;
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private Shader _shader;
        private Color _color = Color.white;
        private Texture _mainTexture;
        private int _renderQueue = 2000;
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        // A blank material, as the art that is not here: it has a blank texture.
        internal Material()
        {
            _shader = new Shader();
            _mainTexture = new Texture2D();
        }

        public Material(Shader pShader)
        {
            _shader = pShader;
        }

        public Material(Material pSource)
        {
            name = pSource.name;
            _shader = pSource._shader;
            _color = pSource._color;
            _mainTexture = pSource._mainTexture;
            _renderQueue = pSource._renderQueue;
            _colors = pSource._colors;
            _floats = pSource._floats;
            _offsets = pSource._offsets;
        }

        public Shader shader
        {
            get { return _shader; }
            set { _shader = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Texture mainTexture
        {
            get { return _mainTexture; }
            set { _mainTexture = value; }
        }

        public int renderQueue
        {
            get { return _renderQueue; }
            set { _renderQueue = value; }
        }

        // Every shader here has a main color and texture, and whatever was set on the material.
        public bool HasProperty(string pPropertyName)
        {
            return pPropertyName == "_Color" || pPropertyName == "_MainTex" || (pPropertyName != null
                && (_colors.ContainsKey(pPropertyName) || _floats.ContainsKey(pPropertyName) || _offsets.ContainsKey(pPropertyName)));
        }

        public Color GetColor(string pPropertyName)
        {
            Color color;
            if (pPropertyName == "_Color")
            {
                return _color;
            }
            return _colors.TryGetValue(pPropertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
        }

        // The property tables are replaced, never changed, so copies never share a change.
        public void SetColor(string pPropertyName, Color pColor)
        {
            if (pPropertyName == "_Color")
            {
                _color = pColor;
                return;
            }
            _colors = new Dictionary<string, Color>(_colors);
            _colors[pPropertyName] = pColor;
        }

        public void SetFloat(string pPropertyName, float pValue)
        {
            _floats = new Dictionary<string, float>(_floats);
            _floats[pPropertyName] = pValue;
        }

        public void SetTextureOffset(string pPropertyName, Vector2 pOffset)
        {
            _offsets = new Dictionary<string, Vector2>(_offsets);
            _offsets[pPropertyName] = pOffset;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        internal Shader()
        {
        }

        // Any shader name is found: the shaders are not here and nothing is drawn.
        public static Shader Find(string pName)
        {
            Shader shader;
            if (pName == null)
            {
                return null;
            }
            // Unlike Unity, which gives null for a shader it cannot find, each new name makes a
            // shader here, and later calls with that name get the same one.
            if (!_found.TryGetValue(pName, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = pName;
                _found[pName] = shader;
            }
            return shader;
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private Color[] _colors = new Color[0];
        private int[] _triangles = new int[0];

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            set { _colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _triangles = new int[0];
        }

        /// <summary>
        /// Does nothing here, because this mesh keeps no bounds; Unity computes them from the
        /// vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _sharedMesh;
        [NonSerialized] private bool _meshOwned;

        public Mesh sharedMesh
        {
            get { return _sharedMesh; }
            set
            {
                _sharedMesh = value;
                _meshOwned = false;
            }
        }

        // Like the engine, the first access gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!_meshOwned)
                {
                    Mesh copy = _sharedMesh == null ? new Mesh() : (Mesh)_sharedMesh.CloneAsset();
                    copy.name = _sharedMesh == null ? "" : _sharedMesh.name + " Instance";
                    _sharedMesh = copy;
                    _meshOwned = true;
                }
                return _sharedMesh;
            }
            set
            {
                _sharedMesh = value;
                _meshOwned = true;
            }
        }
    }

    public class Texture : Object
    {
        internal int _width;
        internal int _height;

        internal Texture()
        {
        }

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }
    }

    public sealed class Texture2D : Texture
    {
        // The size of a blank texture standing for art that is not here.
        internal const int PlaceholderSize = 64;

        private Color[] _pixels;
        internal byte[] _imageBytes;

        internal Texture2D() : this(PlaceholderSize, PlaceholderSize)
        {
        }

        public Texture2D(int pWidth, int pHeight)
        {
            _width = pWidth;
            _height = pHeight;
        }

        public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap) : this(pWidth, pHeight)
        {
        }

        public void SetPixel(int pX, int pY, Color pColor)
        {
            if (pX < 0 || pY < 0 || pX >= _width || pY >= _height)
            {
                return;
            }
            if (_pixels == null || _pixels.Length != _width * _height)
            {
                _pixels = new Color[_width * _height];
            }
            _pixels[pY * _width + pX] = pColor;
        }

        public Color GetPixel(int pX, int pY)
        {
            if (_pixels == null || _pixels.Length != _width * _height || _width == 0 || _height == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            pX = Mathf.Clamp(pX, 0, _width - 1);
            pY = Mathf.Clamp(pY, 0, _height - 1);
            return _pixels[pY * _width + pX];
        }

        public void Apply(bool pUpdateMipmaps, bool pMakeNoLongerReadable)
        {
        }

        // Takes the size from a PNG or JPEG header and keeps the bytes. Like the engine, bytes
        // that are no such image give an 8x8 texture and false.
        internal bool LoadImage(byte[] pData)
        {
            int width;
            int height;
            // No pixels are decoded, so GetPixel gives transparent black after a load, unlike
            // Unity, which fills the texture from the image.
            _pixels = null;
            if (ReadPngSize(pData, out width, out height) || ReadJpegSize(pData, out width, out height))
            {
                _width = width;
                _height = height;
                _imageBytes = pData;
                return true;
            }
            _width = 8;
            _height = 8;
            _imageBytes = null;
            return false;
        }

        private static bool ReadPngSize(byte[] pData, out int pWidth, out int pHeight)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            pWidth = pHeight = 0;
            if (pData == null || pData.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (pData[i] != signature[i])
                {
                    return false;
                }
            }
            pWidth = ReadBigEndian(pData, 16, 4);
            pHeight = ReadBigEndian(pData, 20, 4);
            return pWidth > 0 && pHeight > 0;
        }

        // Walks the JPEG segments up to the first start-of-frame marker, which holds the size.
        private static bool ReadJpegSize(byte[] pData, out int pWidth, out int pHeight)
        {
            pWidth = pHeight = 0;
            if (pData == null || pData.Length < 4 || pData[0] != 0xFF || pData[1] != 0xD8)
            {
                return false;
            }
            int index = 2;
            while (index + 9 < pData.Length)
            {
                if (pData[index] != 0xFF)
                {
                    return false;
                }
                byte marker = pData[index + 1];
                if (marker == 0xFF)
                {
                    index++;
                    continue;
                }
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    pHeight = ReadBigEndian(pData, index + 5, 2);
                    pWidth = ReadBigEndian(pData, index + 7, 2);
                    return pWidth > 0 && pHeight > 0;
                }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    index += 2;
                    continue;
                }
                index += 2 + ReadBigEndian(pData, index + 2, 2);
            }
            return false;
        }

        private static int ReadBigEndian(byte[] pData, int pOffset, int pCount)
        {
            int value = 0;
            for (int i = 0; i < pCount; i++)
            {
                value = (value << 8) | pData[pOffset + i];
            }
            return value;
        }
    }

    public sealed class Cubemap : Texture
    {
        internal Cubemap()
        {
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum CameraClearFlags
    {
        SolidColor = 2
    }

    public sealed class RenderSettings : Object
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox;
    }

    public sealed class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing here; Unity merges the static meshes under the root into batches.
        /// </summary>
        public static void Combine(GameObject pStaticBatchRoot)
        {
        }
    }
}
