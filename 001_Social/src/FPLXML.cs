/*
 * Converts a BELVONIATag tree to and from XML held as text, files, Unity text assets or
 * PlayerPrefs strings. Every load path parses into an XmlDocument and passes its child nodes to
 * LoadChildren. Every save path builds a fresh XmlDocument through SaveChildren and writes it out.
 */
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
// SERIALIZABLE IN XML
/// </summary>
public class FPLXML : BELVONIATag
{
	public FPLXML()
	{
		
	}

	public FPLXML (string data)
	{
		Load(data);
	}

	public FPLXML (TextAsset textAsset)
	{
		Load(textAsset);
	}

	public void Load(TextAsset textAsset)
	{
		Load(textAsset.text);
	}

	public void Load(string data)
	{
		XmlDocument newDoc = new XmlDocument();
		// A null XmlResolver means external entities and DTDs named in the text are not fetched
		// during parsing.
		newDoc.XmlResolver = null;
		newDoc.LoadXml(data);
		LoadChildren(newDoc.ChildNodes);
	}

	public string GetStringXML()
	{
		XmlDocument newDoc = new XmlDocument();
		SaveChildren(newDoc, newDoc);

		using (StringWriter writer = new StringWriter())
		{
			XmlTextWriter xmlWriter = new XmlTextWriter(writer);
			xmlWriter.Formatting = Formatting.Indented;
			// WriteContentTo writes the document's children rather than the document node itself,
			// and the indented text is collected from the StringWriter.
			newDoc.WriteContentTo(xmlWriter);
			string result = writer.GetStringBuilder().ToString();
			writer.Close();
			return result;
		}
	}

	public void SaveToFile(string filePath)
	{
		SaveToFile(filePath, Formatting.Indented);
	}

	public void SaveToFile(string filePath, Formatting formatting)
	{
		XmlDocument newDoc = new XmlDocument();
		
		SaveChildren(newDoc, newDoc);

		// Setting to UTF8 encoding without the BOM (useful in order to not crash other xml parsers, alike the one included in Android)
		XmlTextWriter writer = new XmlTextWriter(filePath, new UTF8Encoding(false));
		writer.Formatting = formatting;
		newDoc.Save(writer);
		writer.Close();
	}

	public void LoadFromFile (string filePath)
	{
		XmlDocument newDoc = new XmlDocument();
		newDoc.XmlResolver = null;
		// This is the same parse path as Load(string), but it reads from a file path and also
		// leaves the resolver unset.
		newDoc.Load(filePath);
		LoadChildren(newDoc.ChildNodes);
	}

	public void SavePreferences (string key)
	{
		// The indented text from GetStringXML is stored under the key, and LoadFromPreferences
		// parses it back through Load(string).
		string value = GetStringXML();		
		PlayerPrefs.SetString(key, value);
	}

	public void LoadFromPreferences (string key)
	{
		string value = PlayerPrefs.GetString(key);
		Load(value);
	}

	public void LoadFromResourcesOrPreferences(string resourcePath, string key)
	{
		//loads from PlayerPrefs if available, else from Resources
		if(PlayerPrefs.HasKey(key))
		{
			LoadFromPreferences (key);
		}
		else
		{
			var asset =  Resources.Load(resourcePath) as TextAsset;
			Load(asset);
		}
	}
}
