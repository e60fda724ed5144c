using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// One XML element: its name, its attributes and its child tags, grouped by name in document order.
/// </summary>
public class BELVONIATag
{
	#region PUBLIC VARIABLES
	public string Name;
	public Dictionary<string, string> Attributes = new Dictionary<string, string>();
	/// <summary>
	/// Every child under its name. Lists assigned here are saved as they are.
	/// </summary>
	public Dictionary<string, List<BELVONIATag>> ChildrenList = new Dictionary<string, List<BELVONIATag>>();
	#endregion

	#region CONSTRUCTORS
	public BELVONIATag()
	{
	}

	public BELVONIATag(string pName)
	{
		Name = pName;
	}
	#endregion

	#region PUBLIC GETTER - SETTER
	/// <summary>
	/// The first child of each name, built from ChildrenList on every read.
	/// </summary>
	public Dictionary<string, BELVONIATag> Children
	{
		get
		{
			Dictionary<string, BELVONIATag> children = new Dictionary<string, BELVONIATag>();
			foreach (KeyValuePair<string, List<BELVONIATag>> pair in ChildrenList)
			{
				if (pair.Value.Count > 0) children[pair.Key] = pair.Value[0];
			}
			return children;
		}
	}
	#endregion

	#region PUBLIC METHODS
	public void AddChild(BELVONIATag pChild)
	{
		List<BELVONIATag> list;
		if (!ChildrenList.TryGetValue(pChild.Name, out list))
		{
			list = new List<BELVONIATag>();
			ChildrenList[pChild.Name] = list;
		}
		list.Add(pChild);
	}

	/// <summary>
	/// Null when the attribute is missing.
	/// </summary>
	public string GetStringAttribute(string pName)
	{
		return GetStringAttribute(pName, null);
	}

	public string GetStringAttribute(string pName, string pDefault)
	{
		string value;
		return Attributes.TryGetValue(pName, out value) ? value : pDefault;
	}

	// The forms without a default throw on a missing or malformed value; the others return the default.
	public int GetIntAttribute(string pName)
	{
		return int.Parse(GetStringAttribute(pName));
	}

	public int GetIntAttribute(string pName, int pDefault)
	{
		int value;
		return int.TryParse(GetStringAttribute(pName), out value) ? value : pDefault;
	}

	public float GetFloatAttribute(string pName)
	{
		return float.Parse(GetStringAttribute(pName));
	}

	public float GetFloatAttribute(string pName, float pDefault)
	{
		float value;
		return float.TryParse(GetStringAttribute(pName), out value) ? value : pDefault;
	}

	/// <summary>
	/// Reads "true" or "false" in any letter case.
	/// </summary>
	public bool GetBoolAttribute(string pName)
	{
		return bool.Parse(GetStringAttribute(pName));
	}

	public bool GetBoolAttribute(string pName, bool pDefault)
	{
		bool value;
		return bool.TryParse(GetStringAttribute(pName), out value) ? value : pDefault;
	}

	/// <summary>
	/// Reads "r,g,b,a".
	/// </summary>
	public Color GetColorAttribute(string pName, Color pDefault)
	{
		float[] values = ReadFloats(pName, 4);
		return values == null ? pDefault : new Color(values[0], values[1], values[2], values[3]);
	}

	/// <summary>
	/// Reads "x,y,z", as VectorHelper.VectorToString writes it.
	/// </summary>
	public Vector3 GetVectorAttribute(string pName, Vector3 pDefault)
	{
		float[] values = ReadFloats(pName, 3);
		return values == null ? pDefault : new Vector3(values[0], values[1], values[2]);
	}

	public void SetStringAttribute(string pName, string pValue)
	{
		Attributes[pName] = pValue;
	}

	public void SetIntAttribute(string pName, int pValue)
	{
		Attributes[pName] = pValue.ToString();
	}

	public void SetBoolAttribute(string pName, bool pValue)
	{
		Attributes[pName] = pValue ? "true" : "false";
	}

	public void SetColorAttribute(string pName, Color pValue)
	{
		Attributes[pName] = pValue.r.ToString(CultureInfo.InvariantCulture) + "," + pValue.g.ToString(CultureInfo.InvariantCulture) + "," + pValue.b.ToString(CultureInfo.InvariantCulture) + "," + pValue.a.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Adds a tag for every element among pNodes; declarations, comments and text are skipped.
	/// </summary>
	public void LoadChildren(XmlNodeList pNodes)
	{
		foreach (XmlNode node in pNodes)
		{
			if (node.NodeType != XmlNodeType.Element) continue;
			BELVONIATag child = new BELVONIATag(node.Name);
			foreach (XmlAttribute attribute in node.Attributes)
			{
				child.Attributes[attribute.Name] = attribute.Value;
			}
			child.LoadChildren(node.ChildNodes);
			AddChild(child);
		}
	}

	/// <summary>
	/// Appends the children to pParent as elements named by their ChildrenList key.
	/// </summary>
	public void SaveChildren(XmlDocument pDocument, XmlNode pParent)
	{
		foreach (KeyValuePair<string, List<BELVONIATag>> pair in ChildrenList)
		{
			foreach (BELVONIATag child in pair.Value)
			{
				XmlElement element = pDocument.CreateElement(pair.Key);
				foreach (KeyValuePair<string, string> attribute in child.Attributes)
				{
					element.SetAttribute(attribute.Key, attribute.Value);
				}
				child.SaveChildren(pDocument, element);
				pParent.AppendChild(element);
			}
		}
	}
	#endregion

	#region PRIVATE METHODS
	/// <summary>
	/// Null when the attribute is missing or is not pCount comma-separated numbers.
	/// </summary>
	private float[] ReadFloats(string pName, int pCount)
	{
		string text = GetStringAttribute(pName);
		if (text == null) return null;
		string[] parts = text.Split(',');
		if (parts.Length != pCount) return null;
		float[] values = new float[pCount];
		for (int i = 0; i < pCount; i++)
		{
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return null;
		}
		return values;
	}
	#endregion
}
