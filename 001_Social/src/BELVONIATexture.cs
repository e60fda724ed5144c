/*
 * Holds one atlas material and the sprite rectangles cut from it, and counts the MonoBehaviours
 * using it. AddRectangle turns a pixel rect into a centred quad with matching UVs, and
 * TessellateRectangle can later split that quad into a grid. When the last holder releases it,
 * Release removes it from FPLTextureManager and unloads or destroys the texture. Clone makes
 * another instance that either shares this material or carries its own texture copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class BELVONIATexture {
    private const float SPRITE_BORDER = 0;
    private const int VERTICES_PER_RECTANGLE = 4; /* This MUST be a constant. Do not modify it, unless the implementation is modified accordingly. */

    public UnityEngine.Material material = null;
    public TextAsset textAsset = null;
    public bool isTextureFromResources = false;
    public List<BELVONIASpriteDefinition> sprites = new List<BELVONIASpriteDefinition>();
    private List<MonoBehaviour> _references = new List<MonoBehaviour>();

    public void AddReference(MonoBehaviour holder) {
        // Duplicate holders are ignored, so adding the same sprite twice still needs only one
        // release.
        if (!_references.Contains(holder)) {
            _references.Add(holder);
        }
    }

    public bool ReleaseReference(MonoBehaviour holder) {
        _references.Remove(holder);
        // Removing a holder that was never added still releases the texture if the list is empty.
        if (_references.Count == 0) {
            Release();
            return true;
        }
        return false;
    }

    public void Release() {
        if (_references.Count > 0) {
            _references.Clear();
        }
        FPLTextureManager.Instance.RemoveTexture(this);
        if (material != null && material.mainTexture != null) {
            // Textures from Resources are unloaded through Resources; others are destroyed, with
            // assets allowed, since they are not managed by Resources.
            if (isTextureFromResources) {
                Resources.UnloadAsset(material.mainTexture);
            } else {
				GameObject.DestroyImmediate(material.mainTexture, true);
            }
            material.mainTexture = null;
        }
    }

    public void AddRectangle(Rect textureRect) {
        BELVONIASpriteDefinition definition = new BELVONIASpriteDefinition();
        definition.textureRect = textureRect;
        // The size is the pixel width and height converted to world units by the reader's helper,
        // and the quad spans ±half of it.
        definition.size = BELVONIAAnimatedSpriteReader.ScreenPositionToWorldPosition(new Vector2(textureRect.width, textureRect.height));

        float width = definition.size.x / 2.0F;
        float height = definition.size.y / 2.0F;
        List<Vector3> vertices = new List<Vector3>();
        vertices.Add(new Vector3(-width, -height, 0));
        vertices.Add(new Vector3(width, -height, 0));
        vertices.Add(new Vector3(-width, height, 0));
        vertices.Add(new Vector3(width, height, 0));
        definition.vertices = vertices.ToArray();

        float textureWidth = material.mainTexture.width;
        float textureHeight = material.mainTexture.height;
        float x = textureRect.x;
        float y = textureRect.y;
        float w = textureRect.width;
        float h = textureRect.height;

        float uvLeft = SPRITE_BORDER + (x) / textureWidth;
        float uvRight = SPRITE_BORDER + (x + w) / textureWidth;
        // V is measured from the top of the texture. In a 256×256 texture, a rect at x 64, y 0, w
        // 64, h 32 gives U 0.25 to 0.5 and V 0.875 to 1.
        float uvBottom = (1.0F - SPRITE_BORDER) - (h + y) / textureHeight;
        float uvTop = (1.0F - SPRITE_BORDER) - (y) / textureHeight;

        List<Vector2> uvs = new List<Vector2>();
        uvs.Add(new Vector2(uvLeft, uvBottom));
        uvs.Add(new Vector2(uvRight, uvBottom));
        uvs.Add(new Vector2(uvLeft, uvTop));
        uvs.Add(new Vector2(uvRight, uvTop));
        definition.uvs = uvs.ToArray();

        int indicesOffset = 0;
        List<int> indices = new List<int>();
        indices.Add(indicesOffset + 0);
        indices.Add(indicesOffset + 3);
        indices.Add(indicesOffset + 1);
        indices.Add(indicesOffset + 2);
        indices.Add(indicesOffset + 3);
        indices.Add(indicesOffset + 0);
        definition.indices = indices.ToArray();

        sprites.Add(definition);
    }

    public void TessellateRectangle(int index, int rows, int columns) {
        BELVONIASpriteDefinition definition = sprites[index];

        // Nothing happens if the grid is unchanged; a new definition starts at 1×1, so
        // TessellateRectangle(i, 1, 1) leaves the plain quad in place.
        if (definition.tessellation.x != rows || definition.tessellation.y != columns) {
            definition.tessellation = new Vector2(rows, columns);
            float width = definition.size.x / 2.0F;
            float height = definition.size.y / 2.0F;
            List<Vector3> vertices = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> indices = new List<int>();

            float textureWidth = material.mainTexture.width;
            float textureHeight = material.mainTexture.height;
            float x = definition.textureRect.x;
            float y = definition.textureRect.y;
            float w = definition.textureRect.width;
            float h = definition.textureRect.height;

            // X is interpolated across ±half width and Y across ±half height.
            float deltaX = - width;
            float deltaY = width;
            float deltaU = - height;
            float deltaV = height;

            float uvLeft = SPRITE_BORDER + (x) / textureWidth;
            float uvRight = SPRITE_BORDER + (x + w) / textureWidth;
            float uvBottom = (1.0F - SPRITE_BORDER) - (h + y) / textureHeight;
            float uvTop = (1.0F - SPRITE_BORDER) - (y) / textureHeight;

            // The U step is 1/columns and the V step is 1/rows.
            float rowFraction = 1.0F / (float)columns;
            float columnFraction = 1.0F / (float)rows;

            float v = 0;
            // Set up the mesh
            for (int i = 0; i < rows; i++) {
                float v1 = v;
                v = v + columnFraction;
                float u = 0;
                float u1 = u;

                // Each cell gets its own four vertices in the same bottom-left, bottom-right,
                // top-left, top-right order as AddRectangle. A grid therefore has 4 × rows ×
                // columns vertices and six indices per cell.
                for (int j = 0; j < columns; j++) {
                    u1 = u;
                    u = u + rowFraction;

                    float p1x = Mathf.Lerp(deltaX, deltaY, u1);
                    float p2x = Mathf.Lerp(deltaX, deltaY, u);
                    float p1y = Mathf.Lerp(deltaU, deltaV, v1);
                    float p2y = Mathf.Lerp(deltaU, deltaV, v);
                    vertices.Add(new Vector3(p1x, p1y, 0));
                    vertices.Add(new Vector3(p2x, p1y, 0));
                    vertices.Add(new Vector3(p1x, p2y, 0));
                    vertices.Add(new Vector3(p2x, p2y, 0));


                    float uvU1 = Mathf.Lerp(uvLeft, uvRight, u1);
                    float uvU2 = Mathf.Lerp(uvLeft, uvRight, u);
                    float uvV1 = Mathf.Lerp(uvBottom, uvTop, v1);
                    float uvV2 = Mathf.Lerp(uvBottom, uvTop, v);
                    uvs.Add(new Vector2(uvU1, uvV1));
                    uvs.Add(new Vector2(uvU2, uvV1));
                    uvs.Add(new Vector2(uvU1, uvV2));
                    uvs.Add(new Vector2(uvU2, uvV2));

                    // Cells are numbered row by row; with 3 columns, the cell at row 1, column 2
                    // starts at vertex (1*3+2)*4 = 20.
                    int indicesOffset = (i * columns + j) * VERTICES_PER_RECTANGLE;
                    indices.Add(indicesOffset + 0);
                    indices.Add(indicesOffset + 3);
                    indices.Add(indicesOffset + 1);
                    indices.Add(indicesOffset + 2);
                    indices.Add(indicesOffset + 3);
                    indices.Add(indicesOffset + 0);
                }
            }

            // Sprites already showing this definition keep their old mesh until
            // SetTextureRectIndex runs on them again.
            definition.vertices = vertices.ToArray();
            definition.uvs = uvs.ToArray();
            definition.indices = indices.ToArray();
        }
    }

    public BELVONIATexture Clone(bool cloneTexture = false) {
        BELVONIATexture clon = new BELVONIATexture();
        clon.material = material;
        clon.isTextureFromResources = this.isTextureFromResources;
        clon.textAsset = textAsset;
        // The sprite list is shared by reference, so tessellating a rect through either instance
        // changes both.
        clon.sprites = sprites;

        // With cloneTexture, the clone gets its own material and texture copy and is marked not
        // from Resources, so its Release destroys the copy. Without it, the clone uses this same
        // material object.
        if (cloneTexture) {
            Material clonMaterial = new Material(material);
            clonMaterial.mainTexture = BELVONIATextureUtils.CloneTexture((Texture2D)clonMaterial.mainTexture);
            clon.isTextureFromResources = false;
            clon.material = clonMaterial;
        } else {
            clon.material = material;
        }
        return clon;
    }
}
