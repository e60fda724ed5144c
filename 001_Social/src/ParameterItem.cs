/*
 * Wraps one editor parameter row: a prefab instance loaded from Resources, a name shown on its
 * label, and a value that lives in the row's child controls. CreateParameterItem maps a
 * ParameterItemType to a prefab and builds the item, using the MultiOptionItem subclass for option
 * sets. ParameterValue and ScoringValue translate between plain objects and the text field, check
 * box, option button or number input, found by child name. The getters re-read the controls each
 * time and overwrite the cached fields. Change notifications go out only when
 * FireParameterValueChangedEvent is called.
 */
using UnityEngine;

public class ParameterItem
{
	/// <summary>
	/// Resources paths of the four row prefabs, one per item type. Each is loaded on first use and
	/// cached in the static fields below.
	/// </summary>
	private const string TEXT_FIELD_ITEM_PREFAB_PATH = "prefabs/editor/parameters_textfield_item";
	private const string CHECK_BOX_ITEM_PREFAB_PATH = "prefabs/editor/parameters_check_item";
	private const string MULTI_OPTION_ITEM_PREFAB_PATH = "prefabs/editor/parameters_fixed_optionset_item";
	private const string CHECK_BOX_ITEM_WITH_VALUE_PREFAB_PATH = "prefabs/editor/scoring_check_item_plusValue";
	
	protected string _parameterName;
	protected GameObject _parameterControl;
	/// <summary>
	/// Acts as a cache: ParameterValue's getter overwrites it from the control, and MultiOptionItem
	/// writes its option text here directly.
	/// </summary>
	protected object _parameterValue;
	/// <summary>
	/// Holds the extra number of a CheckBoxItemPlusValue row. Other types leave it as last set.
	/// </summary>
	protected object _scoringValue;
	protected ParameterItemType _type;
	
	/// <summary>
	/// Prefabs shared by every item, loaded lazily by the Create methods.
	/// </summary>
	private static GameObject _textFieldItemPrefab = null;
	private static GameObject _checkBoxItemPrefab;
	private static GameObject _checkBoxItemWithValuePrefab;
	private static GameObject _multiOptionItemPrefab;
	
	public event System.Action<ParameterItem> OnParameterValueChanged;	
	
	public ParameterItem(string paramName, ParameterItemType type, GameObject paramControl, object defaultParamValue)
	{
		_parameterName = paramName;
		_parameterControl = paramControl;
		_type = type;
		// Assigned through the property, so the default is pushed into the control right away. For
		// a MultiOptionItem this runs before the subclass constructor, while its option list is
		// still null. GoToOption therefore finds nothing and only the raw default is stored.
		ParameterValue = defaultParamValue;
		if(_parameterControl != null && _parameterName != null)
		{
			// The label is looked up at label_guide/label_text. A missing child makes the chain
			// throw; the exception is caught and only logged, leaving the row without a name.
			try
			{
				BELVONIAText parameterLabel = _parameterControl.transform.FindChild("label_guide").FindChild("label_text").gameObject.GetComponent<BELVONIAText>();
				parameterLabel.Text = _parameterName;
			}
			catch(System.Exception e)
			{
				if(LogManager.AllowsLog())
				{
					Debug.LogWarning("The label object could not be found or was inaccessible. " + e.ToString());
				}
			}
		}
	}
	
	public string ParameterName
	{
		get {return _parameterName;}
		set {_parameterName = value;}
	}
	
	public GameObject ParameterControl
	{
		get {return _parameterControl;}
		set {_parameterControl = value;}
	}
	
	/// <summary>
	/// The getter reads the live control for text and checkbox items, CheckBoxItemPlusValue included.
	/// Multi-option items return the stored option text instead. Unknown types or a missing control
	/// yield null, and that null overwrites the stored value.
	/// </summary>
	public virtual object ParameterValue
	{
		get
		{
			object localParameterValue = null;
			
			// Get the value depending on the parameter type
			if(_parameterControl)
			{
				switch(_type)
				{
					case ParameterItemType.TextFieldItem:
						FPLUITextInput inputControl = _parameterControl.transform.FindChild("text_field").gameObject.GetComponent<FPLUITextInput>();
						if(inputControl != null)
						{
							// Text fields yield a string, even when the text is a number.
							localParameterValue = inputControl.Text;
						}
						break;
					case ParameterItemType.CheckBoxItem:
						FPLUICheckBox checkControl = _parameterControl.transform.FindChild("check_box").gameObject.GetComponent<FPLUICheckBox>();
						if(checkControl != null)
						{
							// Check boxes yield a boxed bool.
							localParameterValue = checkControl.IsChecked;
						}
						break;
					case ParameterItemType.MultiOptionItem:
					MultiOptionItem multiOptionItem = this as MultiOptionItem;
					if(multiOptionItem != null)
					{
						// Multi-option rows have no control to read here, so the text last stored
						// by SetOptionText or the setter is returned.
						localParameterValue = _parameterValue;
					}
					break;
					case ParameterItemType.CheckBoxItemPlusValue:
						FPLUICheckBox plusValueCheckControl = _parameterControl.transform.FindChild("check_box").gameObject.GetComponent<FPLUICheckBox>();
						if(plusValueCheckControl != null)
						{
							// The plus-value row reports only its check state here; its number is
							// read through ScoringValue.
							localParameterValue = plusValueCheckControl.IsChecked;
						}
						break;
					default:
						break;
				}
			}
			
			_parameterValue = localParameterValue;
			
			return _parameterValue;
		}
		set
		{
			_parameterValue = value;
			// Set the value depending on the parameter type
			if(_parameterControl)
			{
				switch(_type)
				{
				case ParameterItemType.TextFieldItem:
					FPLUITextInput inputControl = _parameterControl.transform.FindChild("text_field").gameObject.GetComponent<FPLUITextInput>();
					if(_parameterValue != null)
					{
						// Any object is written as its ToString text, and null clears the field.
						inputControl.Text = _parameterValue.ToString();
					}
					else
					{
						inputControl.Text = string.Empty;
					}
					break;
				case ParameterItemType.CheckBoxItem:
					FPLUICheckBox checkControl = _parameterControl.transform.FindChild("check_box").gameObject.GetComponent<FPLUICheckBox>();
					if(_parameterValue != null)
					{
						try{
						// bool.Parse accepts only true or false text, ignoring case and
						// surrounding spaces. Values like "1", "yes" or an empty string throw; the
						// catch swallows the exception and the box keeps its old state, although
						// _parameterValue already holds the new object.
						checkControl.IsChecked = bool.Parse(_parameterValue.ToString());
						}catch{}
					}
					else
					{
						checkControl.IsChecked = false;
					}
					break;
				case ParameterItemType.MultiOptionItem:
					MultiOptionItem multiOptionItem = this as MultiOptionItem;
					if(multiOptionItem != null)
					{
						// A non-string value becomes null through 'as', and an option not in the
						// list is ignored, so the displayed option stays put.
						multiOptionItem.GoToOption(_parameterValue as string);
					}
					break;
				// Unlike the other types, a null value changes neither control here.
				case ParameterItemType.CheckBoxItemPlusValue:
				FPLUITextInput inputValue = _parameterControl.transform.FindChild("input_value").gameObject.GetComponent<FPLUITextInput>();

				// A non-bool value fails the cast and lands in the catch, which writes it into the
				// input. A bool value sets the check box and leaves the input untouched.
				if(_parameterValue != null)
				{
					try{
						bool isChecked = (bool)_parameterValue;
						_parameterControl.transform.FindChild("check_box").gameObject.GetComponent<FPLUICheckBox>().IsChecked = isChecked;
					}
					catch{
						inputValue.Text = (string)_parameterValue;
					}
				}
				break;
				default:
					break;
				}
			}
		}
	}
	
	public virtual object ScoringValue
	{
		get
		{
			// Only CheckBoxItemPlusValue has a scoring input. Every other type, or a missing
			// control, yields null and clears _scoringValue.
			string localScoringValue = null;
			
			if(_parameterControl)
			{
				switch(_type)
				{
				case ParameterItemType.TextFieldItem:
					break;
				case ParameterItemType.CheckBoxItem:
					break;
				case ParameterItemType.MultiOptionItem:
					break;
				case ParameterItemType.CheckBoxItemPlusValue:
					FPLUITextInput inputControl = _parameterControl.transform.FindChild("input_value").gameObject.GetComponent<FPLUITextInput>();
					if(inputControl != null)
					{
						localScoringValue = inputControl.Text;
					}
					break;
				default:
					break;
				}
			}
			
			_scoringValue = localScoringValue;
			
			return _scoringValue;
		}
		set
		{
			_scoringValue = value;
			if(_parameterControl)
			{
				switch(_type)
				{
				case ParameterItemType.TextFieldItem:
					break;
				case ParameterItemType.CheckBoxItem:
					break;
				case ParameterItemType.MultiOptionItem:
					break;
				case ParameterItemType.CheckBoxItemPlusValue:
					FPLUITextInput inputControl = _parameterControl.transform.FindChild("input_value").gameObject.GetComponent<FPLUITextInput>();
					if(_scoringValue != null)
					{
						// Any object is written to the number input as text, for example 5 becomes
						// "5"; null empties it.
						inputControl.Text = _scoringValue.ToString();
					}
					else
					{
						inputControl.Text = string.Empty;
					}
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// C# lets only the declaring class invoke a field-like event, so MultiOptionItem raises
	/// OnParameterValueChanged through this method. With no subscribers it does nothing.
	/// </summary>
	public void FireParameterValueChangedEvent(ParameterItem sender)
	{
		if(OnParameterValueChanged != null)
		{
			OnParameterValueChanged(sender);
		}
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive. Null or any other text, such as "checkboxitem", gives
	/// Unknown.
	/// </summary>
	public static ParameterItemType TypeFromString(string typeName)
	{
		ParameterItemType itemType = ParameterItemType.Unknown;
		switch(typeName)
		{
			case "TextFieldItem":
				itemType = ParameterItemType.TextFieldItem;
				break;
			case "CheckBoxItem":
				itemType = ParameterItemType.CheckBoxItem;
				break;
			case "MultiOptionItem":
				itemType = ParameterItemType.MultiOptionItem;
				break;
			case "CheckBoxItemPlusValue":
				itemType = ParameterItemType.CheckBoxItemPlusValue;
				break;
		}
		return itemType;
	}
	
	/// <summary>
	/// Returns null for Unknown or any type without a case, so callers must expect null entries. A
	/// null name becomes "missing_name". Only MultiOptionItem gets a subclass; the plus-value row
	/// is a plain ParameterItem, told apart by its type.
	/// </summary>
	public static ParameterItem CreateParameterItem(ParameterItemType type , string name ,  object defaultValue)
	{
		ParameterItem theItem = null;
		GameObject itemGameObject = null;
		
		switch(type)
		{
			case ParameterItemType.TextFieldItem:
				itemGameObject = CreateTextFieldItem();
				theItem = new ParameterItem(name != null ?name:"missing_name", type , itemGameObject , defaultValue);
				break;
			case ParameterItemType.CheckBoxItem:
				itemGameObject = CreateCheckBoxItem();
				theItem = new ParameterItem(name != null ?name:"missing_name", type , itemGameObject  , defaultValue);
				break;
			case ParameterItemType.MultiOptionItem:
				itemGameObject = CreateMultiOptionItem();
				theItem = new MultiOptionItem(name != null ?name:"missing_name", type , itemGameObject  , defaultValue);
				break;
			case ParameterItemType.CheckBoxItemPlusValue:
				itemGameObject = CreateCheckBoxItemPlusValue();
				theItem = new ParameterItem(name != null ?name:"missing_name", type , itemGameObject , defaultValue);
				break;
			default:
				break;
		}
		
		return theItem;
	}
	
	/// <summary>
	/// Loads the prefab on first use and keeps it in the static field. Each call then instantiates
	/// a new copy named p_text_item, so every text row shares that name.
	/// </summary>
	private static GameObject CreateTextFieldItem()
	{
		if(_textFieldItemPrefab == null)
		{
			_textFieldItemPrefab = Resources.Load(TEXT_FIELD_ITEM_PREFAB_PATH) as GameObject;
		}
		
		GameObject itemGameObject = GameObject.Instantiate(_textFieldItemPrefab) as GameObject;
		itemGameObject.name = "p_text_item";
		
		return itemGameObject;
	}
	
	private static GameObject CreateCheckBoxItem()
	{
		if(_checkBoxItemPrefab == null)
		{
			_checkBoxItemPrefab = Resources.Load(CHECK_BOX_ITEM_PREFAB_PATH) as GameObject;
		}
		
		GameObject itemGameObject = GameObject.Instantiate(_checkBoxItemPrefab) as GameObject;
		itemGameObject.name = "p_check_item";
		
		return itemGameObject;
	}
	
	private static GameObject CreateMultiOptionItem()
	{
		if(_multiOptionItemPrefab == null)
		{
			_multiOptionItemPrefab = Resources.Load(MULTI_OPTION_ITEM_PREFAB_PATH) as GameObject;
		}
		
		GameObject itemGameObject = GameObject.Instantiate(_multiOptionItemPrefab) as GameObject;
		itemGameObject.name = "p_multi_option_item";
		
		return itemGameObject;
	}
	
	/// <summary>
	/// Same lazy load and clone as the other Create methods. It uses the plus-value prefab, whose
	/// check_box and input_value children are what ParameterValue and ScoringValue look up.
	/// </summary>
	private static GameObject CreateCheckBoxItemPlusValue()
	{
		if(_checkBoxItemWithValuePrefab == null)
		{
			_checkBoxItemWithValuePrefab = Resources.Load(CHECK_BOX_ITEM_WITH_VALUE_PREFAB_PATH) as GameObject;
		}
		
		GameObject itemGameObject = GameObject.Instantiate(_checkBoxItemWithValuePrefab) as GameObject;
		itemGameObject.name = "p_check_value_item";
		
		return itemGameObject;
	}
}
