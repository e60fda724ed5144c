/*
 * Reads a parameters XML text asset through FPLXML and turns each parameters/parameter tag into a
 * ParameterItem, or returns only the names or the raw tags. extractParameters reads the name, type
 * and value attributes and builds each row with ParameterItem.CreateParameterItem. For option sets
 * it also collects the options children. extractParameters and extractParameterNames return null
 * for a null asset; the other two pass the asset to FPLXML unchecked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParametersParser
{
	public ParametersParser ()
	{
		
	}
	
	public List<ParameterItem> extractParameters(TextAsset parameterInfo)
	{
		if(parameterInfo == null)
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("ParametersParser received a null text asset");
			}
			// Returns null rather than an empty list, so callers must check before iterating.
			return null;
		}
		
		List<ParameterItem> parameters = new List<ParameterItem>();
		
		FPLXML localXml = new FPLXML(parameterInfo);
		List<BELVONIATag> parameterTags = localXml.Children["parameters"].ChildrenList["parameter"];
		
		foreach(BELVONIATag parameterElement in parameterTags)
		{
			string parameterType = string.Empty;
			// A missing name falls back to "item", so several unnamed parameters share that name.
			string parameterName = (parameterElement.Attributes.ContainsKey("name") ? parameterElement.GetStringAttribute("name") : "item");
			string defaultParameterValue = string.Empty;
			
			// Without a type attribute, or with unrecognised text, the type stays Unknown.
			// CreateParameterItem then returns null, and that null is still added to the list
			// below.
			ParameterItemType localParameterType = ParameterItemType.Unknown;
			if(parameterElement.Attributes.ContainsKey("type"))
			{
				parameterType = parameterElement.GetStringAttribute("type");
				localParameterType = ParameterItem.TypeFromString(parameterType);
			}
			// A missing value leaves the default as empty text. A check box then gets bool.Parse
			// of "", which fails and is swallowed. A plus-value row fails its bool cast and writes
			// the empty text into its number input.
			if(parameterElement.Attributes.ContainsKey("value"))
			{
				defaultParameterValue = parameterElement.GetStringAttribute("value");
			}
			
			// Options are attached after construction; assigning them resets a multi-option item
			// to its first option, so the XML default is applied after them.
			ParameterItem newParamItem = ParameterItem.CreateParameterItem(localParameterType , parameterName , defaultParameterValue);
			
			switch(localParameterType)
			{
			case ParameterItemType.CheckBoxItem:
				
				break;
			case ParameterItemType.MultiOptionItem:
				List<BELVONIATag> optionTags = parameterElement.Children["options"].ChildrenList["option"];
				List<string> options = new List<string>();
				foreach(BELVONIATag theOption in optionTags)
				{
					// An option tag whose name reads as null is listed as "?".
					options.Add(theOption.GetStringAttribute("name") ?? "?");
				}
				// The cast cannot fail here, because CreateParameterItem built a MultiOptionItem
				// for this type.
				MultiOptionItem multiOption = newParamItem as MultiOptionItem;
				multiOption.Options = options;
				multiOption.GoToOption(defaultParameterValue);

				break;
			case ParameterItemType.TextFieldItem:

				break;
			case ParameterItemType.Unknown:
				break;
			default:
				break;
			}
			
			parameters.Add(newParamItem);
		}
		
		return parameters;
	}
	
	/// <summary>
	/// Applies the same "item" fallback, in the same order as extractParameters, without building
	/// any controls. Duplicate names are kept.
	/// </summary>
	public List<string> extractParameterNames(TextAsset parameterInfo)
	{
		if(parameterInfo == null)
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("ParametersParser received a null text asset");
			}
			return null;
		}
		
		List<string> parameterNames = new List<string>();
		FPLXML localXml = new FPLXML(parameterInfo);
		List<BELVONIATag> parameterTags = localXml.Children["parameters"].ChildrenList["parameter"];
		
		foreach(BELVONIATag parameterElement in parameterTags)
		{
			string parameterName = (parameterElement.Attributes.ContainsKey("name") ? parameterElement.GetStringAttribute("name") : "item");
			parameterNames.Add(parameterName);
		}
		
		return parameterNames;
	}
	
	public BELVONIATag extractGlobalParameters(TextAsset parameterInfo)
	{
		FPLXML localXml = new FPLXML(parameterInfo);
		BELVONIATag parameters = localXml.Children["parameters"];
		return parameters;
	}
	
	/// <summary>
	/// Returns every parameter tag unfiltered, whatever its type.
	/// </summary>
	public List<BELVONIATag> extractGlobalCheckboxes(TextAsset parameterInfo)
	{
		FPLXML localXml = new FPLXML(parameterInfo);
		
		List<BELVONIATag> parameterTags = localXml.Children["parameters"].ChildrenList["parameter"];
		return parameterTags;
	}
}
