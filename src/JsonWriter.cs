/// <summary>
/// Writes a JsonValue as compact JSON text for the protocol requests.
/// </summary>
public static class JsonWriter
{
	public static string Write(JsonValue value)
	{
		return JsonUtility.ToStringForJS(value);
	}
}
