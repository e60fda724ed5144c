using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON to and from Hashtable (objects), ArrayList (arrays), double (numbers), string, bool and null.
/// </summary>
public static class FPLMiniJSON
{
	#region PRIVATE VARIABLES
	private static readonly JsonSerializerOptions OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	#endregion

	#region PUBLIC METHODS
	/// <summary>
	/// Writes dictionaries as objects, lists as arrays and numbers in invariant form.
	/// </summary>
	public static string jsonEncode(object pValue)
	{
		return JsonSerializer.Serialize(pValue, OPTIONS);
	}

	/// <summary>
	/// Null when pJson is empty or is not valid JSON.
	/// </summary>
	public static object jsonDecode(string pJson)
	{
		if (string.IsNullOrEmpty(pJson)) return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(pJson))
			{
				return ToObject(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}
	#endregion

	#region PRIVATE METHODS
	private static object ToObject(JsonElement pElement)
	{
		switch (pElement.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in pElement.EnumerateObject()) table[property.Name] = ToObject(property.Value);
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in pElement.EnumerateArray()) list.Add(ToObject(item));
			return list;
		case JsonValueKind.String:
			return pElement.GetString();
		case JsonValueKind.Number:
			return pElement.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
	#endregion
}
