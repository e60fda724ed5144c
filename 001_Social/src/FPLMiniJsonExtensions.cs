using System.Collections;

/// <summary>
/// FPLMiniJSON as extension methods; a decoded value of another kind gives null.
/// </summary>
public static class FPLMiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string pJson)
	{
		return FPLMiniJSON.jsonDecode(pJson) as Hashtable;
	}

	public static ArrayList arrayListFromJson(this string pJson)
	{
		return FPLMiniJSON.jsonDecode(pJson) as ArrayList;
	}

	public static string toJson(this Hashtable pTable)
	{
		return FPLMiniJSON.jsonEncode(pTable);
	}
}
