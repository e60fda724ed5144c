/*
 * A component that builds a mesh of textured quads, one per character, from a cached BELVONIAFont
 * and keeps it in the MeshFilter. Start creates the mesh, may switch the font asset by language
 * and loads the font. It then either hands itself to BELVONIALocalizer or calls Init, which lays
 * out the text and assigns the mesh and material. UpdateText does the layout: optional truncation
 * with an ellipsis, an anchor offset from CalculateAnchor, per-glyph vertices, UVs, colors,
 * triangles and kerning. It also wraps words against a container sprite by recording break indexes
 * and running itself again. Property setters rebuild either the whole mesh or only its colors.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple Text class acting like a big fat MeshFilter
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class BELVONIAText : MonoBehaviour
{

	#region PUBLIC VARIABLES

    public string _text = "BELVONIAText";
	/// <summary>
	/// _color and _color2 have no SerializeField, so Unity does not save them with the component.
	/// </summary>
	private Color _color = BELVONIASprite.DEFAULT_SPRITE_COLOR;
	private Color _color2 = BELVONIASprite.DEFAULT_SPRITE_COLOR;
	[SerializeField]
	private TextAnchor _anchor = TextAnchor.MiddleCenter;

    /// <summary>
    /// Reference to BELVONIAFont to take
    /// </summary>
    public TextAsset fontTextAsset;

    public BELVONIASprite containerSprite;

	/// <summary>
	/// When limitDistance is on, the text is cut once the summed glyph widths pass
	/// limitingDistance, measured in the font's world units.
	/// </summary>
	public bool limitDistance;
	public float limitingDistance;

	public string localizationTag;
	public bool forcedRegularFonts;

	#endregion

	#region PRIVATE VARIABLES
    private BELVONIAFont _font;
    [SerializeField]
    private bool _useGradient;
	[SerializeField]
	private bool _kerning;


	private Vector3[] _vertices;
    private Vector2[] _uvs;
    private Color[] _colors;
    private int[] _triangles;

    private Mesh _mesh;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
	public bool wrapOnSpace = true;
	/// <summary>
	/// Indexes of spaces that a wrap pass turned into line breaks; UpdateText's recursive passes
	/// fill it and a completed pass clears it.
	/// </summary>
	List<int> _newLineIndexes = new List<int>();


    #endregion

    #region PUBLIC GETTER - SETTER

    public BELVONIAFont Font
    {
        get { return _font;}
        set { _font = value; UpdateText();}
    }

    public string Text
    {
        get { return _text;}
		// Pending wrap breaks are cleared because indexes taken from the old text would not line
		// up with the new one.
		set { _newLineIndexes.Clear(); _text = value; UpdateText(); }
    }

    public Color Color
    {
        get { return _color;}
        set { _color = value; UpdateColors(); }
    }

    public Color Color2
    {
        get { return _color2; }
        set { _color2 = value; UpdateColors(); }
    }

    public bool UseGradient
    {
        get { return _useGradient;}
        set { _useGradient = value; UpdateColors(); }
    }

	public TextAnchor Anchor
	{
		get { return _anchor; }
		set { _anchor = value; UpdateText(); }
	}

	public bool Kerning
	{

		get { return _kerning; }
		set { _kerning = value; UpdateText(); }

	}
	#endregion

	#region PUBLIC METHODS
	void Start()
    {
        _mesh = new Mesh();
        _meshFilter = GetComponent<MeshFilter>();
        _meshRenderer = GetComponent<MeshRenderer>();

        _meshRenderer.castShadows = _meshRenderer.receiveShadows = false;

        // Only in Play mode can the language change fontTextAsset before the font is fetched
        // below.
        if(Application.isPlaying) UpdateCurrentFontLocalization();

		if (fontTextAsset) _font = BELVONIAFont.GetFontFromFontAsset(fontTextAsset);
		
		// Init runs only when LocalizeText returns false.
		if (!BELVONIALocalizer.LocalizeText(this)) Init();
    }

    /// <summary>
    /// Sets the fields directly instead of going through the property setters, so Init builds the
    /// mesh only once. It relies on _mesh, _meshFilter and _meshRenderer having already been set by
    /// Start.
    /// </summary>
    public void Init(string text, TextAnchor anchor, bool kerning, Vector3 position, Vector3 scale, Vector3 rotation, Color color, bool useGradient, Color color2)
    {
		_text = text;
		_anchor = anchor;
		_kerning = kerning;
		_color = color;
		_useGradient = useGradient;
		_color2 = color2;
		transform.localPosition = position;
		transform.localScale = scale;
		transform.localRotation = Quaternion.Euler(rotation);
		
		Init();
	}

    private void Init()
    {
        // With no font, nothing is built and the renderer keeps its current material.
        if (_font != null)
        {
            UpdateText();
            _mesh.RecalculateBounds();
            _meshFilter.mesh = _mesh;
            _meshRenderer.material = _font.material;
        }
    }

	/// <summary>
	/// Appends a line break after the first space found once more than wrapDistance characters have
	/// been read on the current line, keeping the space itself. For example, "ab cd ef" with 2
	/// becomes "ab ", "cd " and "ef" on separate lines. Line breaks already in the message do not
	/// reset the count.
	/// </summary>
	private string AdjustMessage(string message, int wrapDistance)
	{
		string returnString = string.Empty;
		int index = 0;

		for (int i = 0; i < message.Length; i++)
		{
			returnString += message[i];
			index++;

			if (index > wrapDistance && message[i] == ' ')
			{
				index = 0;
				returnString += '\n';
			}
		}

		return returnString;
	}

	/// <summary>
	/// Rewrites _text only; the mesh is not rebuilt until UpdateText runs.
	/// </summary>
	public void WrapText(int wrapDistance)
	{
		_text = AdjustMessage(_text, wrapDistance);
	}

	public void UpdateText()
    {
        if (_font != null)
        {
			string newText = _text;

			// allowedCuts is the number of characters kept; it stays at the full length unless the
			// limit is hit.
			int allowedCuts = newText.Length;
			if (limitDistance) {
				allowedCuts = 0;
				float totalWidth = 0; 
				bool limitExceeded = false;

				// The character whose width crosses the limit is kept. With glyphs 0.4 wide and a
				// limit of 1.0, the total passes 1.0 at the third glyph, so a five-character text
				// becomes its first three characters plus "...".
				for(int i=0 ; i < newText.Length && !limitExceeded; i++) {
					char c = newText[i];

		            if (_font.chars.ContainsKey(c))
		            {
		                BELVONIAFont.BELVONIAFontChar charInfo = _font.chars[c];

						totalWidth += charInfo.p1.x - charInfo.p0.x;
					}
					allowedCuts++;

					// Unknown characters and newlines add no width but are still counted, so the
					// cut index matches the true position.
					if (totalWidth > limitingDistance) {
						limitExceeded = true;
					}
				}
			}

			if (allowedCuts != newText.Length) {
				newText = newText.Substring(0, allowedCuts);
				newText += "...";
			}


            // float.MaxValue stands for no container, which turns wrapping off.
            float wrapDistance = float.MaxValue;

			if (containerSprite && containerSprite.Texture != null) {
				Bounds containerBounds = containerSprite.GetWorldBounds();
				wrapDistance = containerBounds.max.x;
			}

			// Four vertices and six indices are reserved per character, including newlines and
			// characters the font lacks. Their slots stay zero, so their triangles are degenerate
			// and draw nothing.
			_vertices = new Vector3[newText.Length * 4];
			_uvs = new Vector2[newText.Length * 4];
			_colors = new Color[newText.Length * 4];
			_triangles = new int[newText.Length * 6];

			Color color1 = _color;
			Color color2 = _useGradient ? _color2 : _color;

			char[] laidOutText = newText.ToCharArray();
			// Recorded break indexes become line breaks only in the copy given to CalculateAnchor,
			// so its width and line count include wraps found by earlier passes.
			foreach (int breakIndex in _newLineIndexes) laidOutText[breakIndex] = '\n';
			Vector2 pivot = CalculateAnchor(new string(laidOutText));

			float x = 0;
			float y = 0;

			int lastSpaceIndex = 0;

			for (int i = 0; i < newText.Length; i++)
			{
				char c = newText[i];
				// A recorded break index behaves like a newline: the space at that index gets no
				// quad.
				if (c == '\n' || _newLineIndexes.Contains(i))
				{
					x = 0;
					y -= _font.lineHeight;
				}
				else
				{
					if(c == ' ') lastSpaceIndex = i;

					if (_font.chars.ContainsKey(c))
					{
						BELVONIAFont.BELVONIAFontChar charInfo = _font.chars[c];

						// v0 and v1 are the glyph's top corners and v2 and v3 its bottom corners,
						// since p1.y lies below p0.y.
						Vector3 v0 = new Vector3(pivot.x + x + charInfo.p0.x, pivot.y + y + charInfo.p0.y, 0);
						Vector3 v1 = new Vector3(pivot.x + x + charInfo.p1.x, pivot.y + y + charInfo.p0.y, 0);
						Vector3 v2 = new Vector3(pivot.x + x + charInfo.p0.x, pivot.y + y + charInfo.p1.y, 0);
						Vector3 v3 = new Vector3(pivot.x + x + charInfo.p1.x, pivot.y + y + charInfo.p1.y, 0);

						_vertices[i * 4] = v0;
						_vertices[i * 4 + 1] = v1;
						_vertices[i * 4 + 2] = v2;
						_vertices[i * 4 + 3] = v3;


						// Compares the glyph's right edge in world space against the container's
						// right edge in world space; lastSpaceIndex of 0 disables wrapping before
						// the first space.
						if (wrapDistance != float.MaxValue && lastSpaceIndex != 0 && wrapOnSpace) {
							Vector3 globalVertPosition = transform.TransformPoint(v3);
							if (globalVertPosition.x > wrapDistance) {
								// On overflow, the last space becomes a break and the whole layout
								// reruns from the start with the extra index. This pass then
								// returns at once and leaves the mesh to the nested call.
								_newLineIndexes.Add(lastSpaceIndex);
								UpdateText();
								return;
							}
						}


						_uvs[i * 4] = new Vector2(charInfo.uv0.x, charInfo.uv0.y);
						_uvs[i * 4 + 1] = new Vector2(charInfo.uv1.x, charInfo.uv0.y);
						_uvs[i * 4 + 2] = new Vector2(charInfo.uv0.x, charInfo.uv1.y);
						_uvs[i * 4 + 3] = new Vector2(charInfo.uv1.x, charInfo.uv1.y);

						x += charInfo.advance;

						// Top vertices get color1 and bottom vertices get color2, which gives a
						// vertical gradient when UseGradient is on.
						_colors[i * 4] = _colors[i * 4 + 1] = color1;
						_colors[i * 4 + 2] = _colors[i * 4 + 3] = color2;

						// Two triangles, (0,1,3) and (2,0,3), cover the quad.
						_triangles[i * 6] = i * 4;
						_triangles[i * 6 + 1] = i * 4 + 1;
						_triangles[i * 6 + 2] = i * 4 + 3;
						_triangles[i * 6 + 3] = i * 4 + 2;
						_triangles[i * 6 + 4] = i * 4;
						_triangles[i * 6 + 5] = i * 4 + 3;

						// Kerning
						if (_kerning && i < newText.Length - 1) // Adjust x by the amount for this kern if available
						{

							// Linear search for the first kerning pair that matches this character
							// and the next one; only characters that have a glyph are kerned.
							foreach (BELVONIAFont.BELVONIAFontKerning kern in _font.kerning)
							{

								if (kern.c0 == newText[i] && kern.c1 == newText[i + 1])
								{
									x += kern.amount;
									break;
								}

							}

						}

					}
				}
			}

			_mesh.Clear();
			_mesh.vertices = _vertices;
			_mesh.uv = _uvs;
			_mesh.triangles = _triangles;
			_mesh.colors = _colors;
			_mesh.RecalculateBounds();


			// Breaks are dropped once the mesh is set, so each later UpdateText finds its wraps
			// again from scratch.
			_newLineIndexes.Clear();
		}
	}

    public void UpdateColors()
	{
        // _colors exists only after UpdateText has built a mesh, so before that this method does
        // nothing.
        if (_colors != null)
        {
            Color color1 = _color;
            Color color2 = _useGradient ? _color2 : _color;

            for (int k = 0; k < _colors.Length; k += 4)
            {
                _colors[k] = _colors[k + 1] = color1;
                _colors[k + 2] = _colors[k + 3] = color2;
            }

            _mesh.colors = _colors;
        }
	}

    /// <summary>
    /// Picks the language font, fetches it from the cache, resets _text to the tag and passes this
    /// component to LocalizeText; it does not call Init itself.
    /// </summary>
    public void UpdateTextLocalization()
    {
        UpdateCurrentFontLocalization();

        _font = BELVONIAFont.GetFontFromFontAsset(fontTextAsset);
        _text = localizationTag;

        BELVONIALocalizer.LocalizeText(this);
    }

	public void UpdateCurrentFontLocalization() {
		// Does nothing for components without a tag. For languages other than the three checked,
		// or when forcedRegularFonts is set, fontTextAsset stays as it is.
		if (localizationTag != null) {
			
			if (!forcedRegularFonts && BELVONIALocalizer.CurrentLanguage == "Korean") {
				fontTextAsset = Resources.Load("fonts/Malgun Gothic/Malgun Gothic", typeof(TextAsset)) as TextAsset;
			} else if (!forcedRegularFonts && BELVONIALocalizer.CurrentLanguage == "Chinese") {
				fontTextAsset = Resources.Load("fonts/WenQuanYi Micro Hei/WenQuanYi Micro Hei", typeof(TextAsset)) as TextAsset;
			} else if (!forcedRegularFonts && BELVONIALocalizer.CurrentLanguage == "Japanese") {
				fontTextAsset = Resources.Load("fonts/Hiragino Kaku Gothic ProN W3/Hiragino Kaku Gothic ProN W3", typeof(TextAsset)) as TextAsset;
			}

		}

	}

	/// <summary>
	/// Returns the offset added to every vertex so the text block sits at the anchor. Width is the
	/// widest line of summed advances, ignoring kerning, and height is lineHeight times the line
	/// count. For MiddleCenter with two lines, a lineHeight of 0.1 and a widest line of 0.6, the
	/// pivot is (-0.3, 0), so the block spans roughly -0.1 to 0.1 vertically.
	/// </summary>
	private Vector2 CalculateAnchor(string text)
	{
		Vector2 pivot = Vector2.zero;

		if(_font != null)
		{
			float width = 0;
			float lineWidth = 0;
			int lineCount = 1;

			// lineWidth sums advances across a line; width ends as the widest line.
			for (int k = 0; k < text.Length; k++)
			{
				char c = text[k];
				if (c == '\n')
				{
					lineCount++;
					width = Mathf.Max(width, lineWidth);
					lineWidth = 0;
				}
				else if (_font.chars.ContainsKey(c))
				{
					BELVONIAFont.BELVONIAFontChar charInfo = _font.chars[c];
					lineWidth += charInfo.advance;
				}
			}

			width = Mathf.Max(width, lineWidth);
			float lineHeight = _font.lineHeight;
			float finalHeight = lineHeight * lineCount;

			switch (_anchor)
			{
			case TextAnchor.LowerLeft:
				pivot.x = 0;
				pivot.y = finalHeight - lineHeight;
				break;
			case TextAnchor.MiddleLeft:
				pivot.x = 0;
				pivot.y = finalHeight / 2 - lineHeight;
				break;
			case TextAnchor.UpperLeft:
				pivot.x = 0;
				pivot.y = -lineHeight;
				break;
			case TextAnchor.LowerCenter:
				pivot.x = -width / 2;
				pivot.y = finalHeight - lineHeight;
				break;
			case TextAnchor.MiddleCenter:
				pivot.x = -width / 2;
				pivot.y = finalHeight / 2 - lineHeight;
				break;
			case TextAnchor.UpperCenter:
				pivot.x = -width / 2;
				pivot.y = -lineHeight;
				break;
			case TextAnchor.LowerRight:
				pivot.x = -width;
				pivot.y = finalHeight - lineHeight;
				break;
			case TextAnchor.MiddleRight:
				pivot.x = -width;
				pivot.y = finalHeight / 2 - lineHeight;
				break;
			case TextAnchor.UpperRight:
				pivot.x = -width;
				pivot.y = -lineHeight;
				break;
			default:
				break;
			}
		}

		return pivot;
	}
	#endregion
	
	#region OVERRIDE METHODS

    /// <summary>
    /// This method is called every time a Unity Level is loaded.
    /// Any unused references to BELVONIAFonts will be released.
    /// </summary>
    /// <param name="level"></param>
    protected virtual void OnLevelWasLoaded(int level)
    {
        // Every instance calls this on each level load and clears the whole shared cache; later
        // calls find it empty and do nothing.
        BELVONIAFont.ReleaseAllFonts();
    }

    #endregion
}
