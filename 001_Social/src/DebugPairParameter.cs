/*
 * Binds one text input on a debug screen to one PlayerPrefs key, named by a DebugPanel.PREF_KEY
 * member and read as a float, int or string according to dataType. Start fills the field from the
 * stored value, or from defaultValue when the key is absent. ApplyChange writes the field's text
 * back to the key. SetDefaultValue writes defaultValue to the key and shows it in the field.
 * DebugPanel calls the last two for each of its pairs.
 */
using UnityEngine;

public class DebugPairParameter : MonoBehaviour
{
	public FPLUITextInput inputText;
	public DebugPanel.PREF_KEY inputKey;
	public DebugPanel.DATA_TYPE dataType;
	/// <summary>
	/// This field hides the inherited Behaviour.enabled, so this.enabled in Start reads this field
	/// and not the component's enabled state.
	/// </summary>
	public bool enabled = true;
	public string defaultValue = "0";

	// Use this for initialization
	void Start ()
	{
		if (this.enabled)
		{
			if (PlayerPrefs.HasKey (inputKey.ToString ()))
			{
				if (dataType == DebugPanel.DATA_TYPE.FLOAT)
				{
					inputText.Text = PlayerPrefs.GetFloat (inputKey.ToString (), PolarBowlerUtils.StringToFloat (defaultValue)).ToString ();
				} else if (dataType == DebugPanel.DATA_TYPE.INT)
				{
					inputText.Text = PlayerPrefs.GetInt (inputKey.ToString (), PolarBowlerUtils.StringToInt (defaultValue)).ToString ();
				} else if (dataType == DebugPanel.DATA_TYPE.STRING)
				{
					inputText.Text = PlayerPrefs.GetString (inputKey.ToString (), defaultValue);
				}
			}
			else
			{
				inputText.Text = defaultValue;
			}
		}
		else
		{
			// When the pair is disabled, the object is hidden and its field is not filled.
			PolarBowlerUtils.SetVisible(gameObject, false);
		}
	}

	public void ApplyChange()
	{
		if (dataType == DebugPanel.DATA_TYPE.FLOAT)
		{
			// Text that fails validation is dropped without a message. The stored value stays as
			// it was, while the field keeps the typed text.
			if (PolarBowlerUtils.ValidateFloat(inputText.Text))
			{
				PlayerPrefs.SetFloat (inputKey.ToString (), PolarBowlerUtils.StringToFloat (inputText.Text));
			}
		} else if (dataType == DebugPanel.DATA_TYPE.INT)
		{
			if (PolarBowlerUtils.ValidateInt(inputText.Text))
			{
				PlayerPrefs.SetInt (inputKey.ToString (), PolarBowlerUtils.StringToInt (inputText.Text));
			}
		} else if (dataType == DebugPanel.DATA_TYPE.STRING)
		{
			// Strings are stored without any validation.
			PlayerPrefs.SetString (inputKey.ToString (), inputText.Text);
		}
	}

	public void SetDefaultValue()
	{
		if (dataType == DebugPanel.DATA_TYPE.FLOAT)
		{
			if (PolarBowlerUtils.ValidateFloat(defaultValue))
			{
				PlayerPrefs.SetFloat (inputKey.ToString (), PolarBowlerUtils.StringToFloat (defaultValue));
			}
		} else if (dataType == DebugPanel.DATA_TYPE.INT)
		{
			if (PolarBowlerUtils.ValidateInt(defaultValue))
			{
				PlayerPrefs.SetInt (inputKey.ToString (), PolarBowlerUtils.StringToInt (defaultValue));
			}
		} else if (dataType == DebugPanel.DATA_TYPE.STRING)
		{
			PlayerPrefs.SetString (inputKey.ToString (), defaultValue);
		}

		// The field shows defaultValue even when it failed validation and nothing was stored.
		inputText.Text = defaultValue.ToString ();
	}
}
