/*
 * Draws an immediate-mode text field, text area or password field over the screen area covered by
 * a sprite. Each OnGUI pass writes the edited string back through Text, whose setter raises
 * OnTextChanged. Drawing is skipped when a TabController is assigned, when the input is disabled,
 * or when the sprite has no texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUITextInput : FPLUIComponent
{
	public enum Types
	{
		TextField,
		TextArea,
		PassWordField
	}

	public delegate void OnTextChangedDelegate(FPLUITextInput sender);

	public FPLUITextInput.Types inputType;

	public int maxLength = 100;

	public string charMask = "*";

	[SerializeField]
	protected BELVONIASprite _sprite;

	[SerializeField]
	protected string _text = "Enter text here";

	public GUIStyle style = new GUIStyle();

	public Color cursorColor = Color.white;

	private FPLUITextInput.OnTextChangedDelegate _onTextChanged;

	private GUISkin _guiSkin;

	public FPLUITextInput.OnTextChangedDelegate OnTextChanged
	{
		get
		{
			return this._onTextChanged;
		}
		set
		{
			this._onTextChanged = value;
		}
	}

	public BELVONIASprite Sprite
	{
		get
		{
			return this._sprite;
		}
		set
		{
			this._sprite = value;
		}
	}

	public string Text
	{
		get
		{
			return this._text;
		}
		set
		{
			// String != compares contents, so the callback fires only when the text actually
			// changes, not on every OnGUI pass.
			if (this._text != value)
			{
				this._text = value;
				if (this._onTextChanged != null)
				{
					this._onTextChanged(this);
				}
			}
		}
	}

	public override bool IsDisable
	{
		get
		{
			// The input also counts as disabled while the shared all-components flag is set,
			// unless ignoreAllComponentsDisable is on.
			return this._isDisable || (FPLUIComponent._areAllComponentsDisabled && !this.ignoreAllComponentsDisable);
		}
		set
		{
			this._isDisable = value;
		}
	}

	private void Awake()
	{
		if (!this._sprite)
		{
			this._sprite = base.GetComponent<BELVONIASprite>();
		}
		// A custom skin is created only for a non-white cursor colour; otherwise the current skin
		// is used.
		if (this.cursorColor != Color.white)
		{
			this._guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			this._guiSkin.settings.cursorColor = this.cursorColor;
		}
	}

	public void OnGUI()
	{
		// Components managed by a TabController do not draw their own field here.
		if (base.TabController != null)
		{
			return;
		}
		if (!this.IsDisable && this._sprite.Texture != null)
		{
			Bounds localBounds = this._sprite.GetLocalBounds();
			Vector3 size = localBounds.size;
			size.Scale(this._sprite.transform.lossyScale);
			// The transform position is taken as the sprite's centre, so half the scaled size is
			// subtracted from x and added to y to get the top-left corner.
			Vector2 worldPoint = new Vector2(this._sprite.transform.position.x - size.x / 2f, this._sprite.transform.position.y + size.y / 2f);
			Vector3 screenPoint = FPLUIUtils.WorldPointToScreenPoint(worldPoint);
			Vector3 screenSize = FPLUIUtils.WordSizeToScreenSize(size);
			Rect position = new Rect(screenPoint.x, screenPoint.y, screenSize.x, screenSize.y);
			if (this._guiSkin != null)
			{
				GUI.skin = this._guiSkin;
			}
			switch (this.inputType)
			{
			case FPLUITextInput.Types.TextField:
				this.Text = GUI.TextField(position, this._text, this.maxLength, this.style);
				break;
			case FPLUITextInput.Types.TextArea:
				this.Text = GUI.TextArea(position, this._text, this.maxLength, this.style);
				break;
			case FPLUITextInput.Types.PassWordField:
				// Uses the first mask character, or '*' when the mask is empty.
				this.Text = GUI.PasswordField(position, this._text, (this.charMask.Length <= 0) ? '*' : this.charMask[0], this.maxLength, this.style);
				break;
			}
			// Setting GUI.skin back to null restores the default skin, so the custom one does not
			// carry over into other OnGUI code.
			if (GUI.skin != null)
			{
				GUI.skin = null;
			}
		}
	}
}
