/*
 * Draws one rectangle of a shared BELVONIATexture atlas as a mesh. CustomInitialize builds an
 * empty mesh and gets the texture from FPLTextureManager, from the serialized text asset or,
 * failing that, the material. The Texture setter keeps the texture's reference count in step and
 * reapplies the stored rect index. SetTextureRectIndex copies the chosen
 * BELVONIASpriteDefinition's vertices, UVs and indices into the mesh, with the colour applied per
 * vertex. The bounds and hit-test helpers are computed from the definition's size.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]

public class BELVONIASprite : FPLAnimatedObject {
    /// <summary>
    /// Every channel, alpha included, is 0.5.
    /// </summary>
    public static readonly Color DEFAULT_SPRITE_COLOR = new Color(DEFAULT_COLOR_CHANNEL, DEFAULT_COLOR_CHANNEL, DEFAULT_COLOR_CHANNEL, DEFAULT_COLOR_CHANNEL);

    public const float DEFAULT_COLOR_CHANNEL = 0.5F;

    [SerializeField] private TextAsset _textureAsset;
    [SerializeField] private int _textureRectIndex;
    [SerializeField] private Color _color = DEFAULT_SPRITE_COLOR;
    [SerializeField] private Material _textureMaterial;
	[SerializeField] private bool isMaterialUpdateDisabled = false;

    private Vector3[] _meshVertices;
    private BELVONIATexture _texture;
    private Mesh _mesh;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private BELVONIASpriteDefinition _spriteDefinition;
	private bool _isTextureIndexUpdateDisabled = false;

    public MeshRenderer MeshRenderer {
        get {
            if (_meshRenderer == null) {
                _meshRenderer = GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    public override BELVONIATransformData Transformations {
        set {
            base.Transformations = value;
            // Without a sprite definition there is no built mesh to recolour, so only the field is
            // stored; SetTextureRectIndex applies it later through GetColors. The flag tested here
            // comes from the base class.
            if (_color != value.color && !_isColorUpdateDisabled) {
                if (_spriteDefinition == null) {
                    _color = value.color;
                } else {
                    this.Color = value.color;
                }
            }
        }
    }

	public bool IsTextureIndexUpdateDisabled {
		get { return _isTextureIndexUpdateDisabled; }
		set { _isTextureIndexUpdateDisabled = value; }
	}

	public BELVONIATexture Texture {
        get { return _texture; }
        set {
            // The old texture is released first; if this sprite was its last holder,
            // ReleaseReference unloads it.
            if (_texture != value) {
                if (_texture != null) {
                    _texture.ReleaseReference(this);
                }
                _texture = value;
                if (_texture != null) {
                    _texture.AddReference(this);
                    _textureAsset = _texture.textAsset;
                    // The stored index is reapplied so the mesh immediately shows that rect of the
                    // new atlas.
                    this.SetTextureRectIndex(_textureRectIndex);
                }
            }
        }
    }

    public Texture2D Texture2D {
        get { return (Texture2D)_texture.material.mainTexture; }
    }


    public int TextureIndex {
        get { return _textureRectIndex; }
        set {
            // The same index is ignored; call SetTextureRectIndex directly to rebuild the mesh
            // after its definition changes.
            if (_textureRectIndex != value) {
                SetTextureRectIndex(value);
            }
        }
    }

    public Color Color {
        get { return _color; }
        set {
            if (value != _color) {
                _color = value;
                Color[] colors = GetColors();
                // Colors are null before a definition is set, so the mesh is left untouched then.
                if (colors != null) {
                    _mesh.colors = colors;
                }
            }
        }
    }

    public Material TextureMaterial {
        get { return _textureMaterial; }
		set { _textureMaterial = value;}
    }

    public TextAsset TextureAsset {
        get { return _textureAsset; }
        set {
            if (_textureAsset && _textureAsset != value) {
                _textureAsset = value;
                this.Texture = FPLTextureManager.Instance.GetTextureFromTextAsset(value);
            }
        }
    }

    protected override void CustomInitialize() {
        base.CustomInitialize();
        _mesh = new Mesh();
        _meshFilter = GetComponent<MeshFilter>();
        _meshRenderer = GetComponent<MeshRenderer>();
        _meshRenderer.castShadows = false;
        _meshRenderer.receiveShadows = false;

        // A text asset takes precedence over a material when both are set.
        if (_textureAsset) {
            this.Texture = FPLTextureManager.Instance.GetTextureFromTextAsset(_textureAsset);
        } else if (_textureMaterial) {
			this.Texture = FPLTextureManager.Instance.GetTextureFromMaterial(_textureMaterial, true);
        }
    }

    public void SetTextureRectIndex(int index) {
        _textureRectIndex = index;
        if (_texture != null) {
            // An out-of-range index keeps the previous definition and mesh, but the field still
            // stores the rejected index. That index is retried when the texture changes.
            if (index >= 0 && index < _texture.sprites.Count) {
                _spriteDefinition = _texture.sprites[index];
                _mesh.Clear();
                // Mesh.Clear runs first so that assigning a definition with fewer vertices than
                // the previous one does not conflict with the old triangle indices.
                _mesh.vertices = _spriteDefinition.vertices;
                _mesh.colors = GetColors();
                _mesh.uv = _spriteDefinition.uvs;
                _mesh.triangles = _spriteDefinition.indices;
                _mesh.RecalculateBounds();
                _meshFilter.mesh = _mesh;
				// When the disable flag is set, a material assigned elsewhere stays on the
				// renderer.
				if (!isMaterialUpdateDisabled) {
					_meshRenderer.material = _texture.material;
				}
            } else if(LogManager.AllowsLog()){
                Debug.LogError("Error: The texture = " + _texture.material.name + " doesn't have the sprite index = " + index);
            }
        }
    }

    protected Color[] GetColors() {
        if (_spriteDefinition != null) {
            // One colour per vertex, so tessellated definitions with many vertices get a matching
            // array.
            Color[] colors = new Color[_spriteDefinition.vertices.Length];
            for (int i = 0; i < colors.Length; i++) {
                colors[i] = _color;
            }
            return colors;
        }
        return null;
    }

    public Bounds GetLocalBounds() {
        if (_spriteDefinition != null) {
            // The vertices are centred on the origin at ±size/2, so the local box is centred at
            // zero with no depth.
            return new Bounds(Vector3.zero, new Vector3(_spriteDefinition.size.x, _spriteDefinition.size.y, 0.0F));
        } else if(LogManager.AllowsLog()) {
            Debug.LogError("Error the sprite = " + name + " does not has an assigned texture");
        }
        return new Bounds(Vector3.zero, Vector3.zero);
    }

    public Bounds GetWorldBounds() {
        if (_spriteDefinition != null) {
            Vector3 worldSize = new Vector3(_spriteDefinition.size.x, _spriteDefinition.size.y, 0.0F);
            // Only lossyScale is applied; rotation is not, so the box stays axis-aligned around
            // the transform position.
            worldSize.Scale(this.transform.lossyScale);
            return new Bounds(this.transform.position, worldSize);
        } else if(LogManager.AllowsLog()) {
            Debug.LogWarning("Error the sprite = " + name + " does not has an assigned texture");
        }
        return new Bounds(Vector3.zero, Vector3.zero);
    }

    public Rect GetUnityScreenBounds() {
        Bounds worldBounds = GetWorldBounds();
        // For world bounds centred at (0,0) with size (2,1), the corners are (-1,0.5) and (1,-0.5)
        // before projection.
        float top = worldBounds.center.y + (worldBounds.size.y) / 2;
        float bottom = worldBounds.center.y - (worldBounds.size.y) / 2;
        float left = worldBounds.center.x - (worldBounds.size.x) / 2;
        float right = worldBounds.center.x + (worldBounds.size.x) / 2;

        Vector3 worldTopLeft = new Vector3(left, top, 0);
        Vector3 worldBottomRight = new Vector3(right, bottom, 0);

        Vector3 screenTopLeft = Camera.main.WorldToScreenPoint(worldTopLeft);
        Vector3 screenBottomRight = Camera.main.WorldToScreenPoint(worldBottomRight);

        float width = screenBottomRight.x - screenTopLeft.x;
        float height = screenTopLeft.y - screenBottomRight.y;
        // Unity screen coordinates grow upward, so the rect starts at the bottom-left screen
        // corner.
        return new Rect(screenTopLeft.x, screenBottomRight.y, width, height);
    }

    public bool HitTest(Vector3 screenPosition) {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPosition);
        Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
        Bounds localBounds = GetLocalBounds();
        // The bounds have zero depth, so the point's z is set to the centre to make Contains test
        // only x and y.
        localPoint.z = localBounds.center.z;
        return localBounds.Contains(localPoint);
    }

    public bool HitTest(BELVONIASprite other) {
        Bounds ownWorldBounds = GetWorldBounds();
        Bounds otherWorldBounds = other.GetWorldBounds();
        Vector3 center = ownWorldBounds.center;
        // Both boxes have zero depth, so the centres are placed on the same z to make Intersects
        // compare only x and y.
        center.z = otherWorldBounds.center.z;
        ownWorldBounds.center = center;
        return ownWorldBounds.Intersects(otherWorldBounds);
    }

    private void OnDestroy() {
        if (_texture != null) {
            _texture.ReleaseReference(this);
            _texture = null;
        }
    }
}

public class BELVONIASpriteDefinition {
    public Rect textureRect = new Rect();
    public Vector2 size = new Vector2();
    public Vector3[] vertices;
    public Vector2[] uvs;
    public Vector2 tessellation = new Vector2(1, 1);
    /// <summary>
    /// Default triangles (0,3,1) and (2,3,0) for a quad ordered bottom-left, bottom-right,
    /// top-left, top-right.
    /// </summary>
    public int[] indices = new int[6] { 0, 3, 1, 2, 3, 0 };
}
