using System.Collections.Generic;

/// <summary>
/// Text conversions of JsonValue. Being in the global namespace it hides UnityEngine.JsonUtility.
/// </summary>
public static class JsonUtility
{
	/// <summary>Parses JSON text; text that is not JSON gives a null value (IsNull() true).</summary>
	public static JsonValue ToObjectFromJS(string text)
	{
		return JsonValue.Parse(text);
	}

	public static string ToStringForJS(JsonValue value)
	{
		return value == null ? "null" : value.ToJsonText();
	}

	public static string ToString(JsonValue value)
	{
		return ToStringForJS(value);
	}

	/// <summary>Appends the elements of a JSON array (nothing for a non-array) to the list.</summary>
	public static void CopyJsonToFloatList(JsonValue value, ref List<float> list)
	{
		for (int i = 0; i < value.GetLength(); i++)
		{
			JsonValue item = value.Get(i);
			if (!item.IsNull())
			{
				list.Add(item.GetFloat());
			}
		}
	}
}
