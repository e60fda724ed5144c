/// <summary>
/// Parameter item kinds: text field, checkbox variants, multi-option, or Unknown.
/// </summary>
public enum ParameterItemType
{
	TextFieldItem,
	CheckBoxItem,
	MultiOptionItem,
    CheckBoxItemPlusValue,
    Unknown
}
