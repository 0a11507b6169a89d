/*
 * Wraps a Newtonsoft JToken so the game can read server and room JSON without exceptions. Parse
 * and the constructors build the root: an empty object, an array from a list, or parsed text. Get
 * walks into the tree and returns a new wrapper over the same child token, so Add on that wrapper
 * also changes the parent. A null token stands for a failed parse or a missing key or index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The project's JSON DOM over a Newtonsoft token. A missing key, a missing index or JSON null gives a
/// null value (IsNull() true) whose getters return 0, false or "" instead of throwing.
/// </summary>
public class JsonValue
{
	private readonly JToken token;

	public JsonValue()
	{
		// An empty object, so Add(key, value) works on a value built this way.
		token = new JObject();
	}

	public JsonValue(List<object> list)
	{
		JArray array = new JArray();
		foreach (object o in list)
		{
			array.Add(ToToken(o));
		}
		token = array;
	}

	private JsonValue(JToken _token)
	{
		token = _token;
	}

	public static JsonValue Parse(string text)
	{
		try
		{
			// DateParseHandling.None keeps date-like strings as strings, so GetString returns them
			// unchanged.
			JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(text)) { DateParseHandling = DateParseHandling.None };
			return new JsonValue(JToken.ReadFrom(reader));
		}
		catch (Exception e)
		{
			DebugGame.LogWarning("JSON parse failed: " + e.Message);
			// Bad text gives a null value instead of an exception; callers test IsNull.
			return new JsonValue((JToken)null);
		}
	}

	private static JToken ToToken(object o)
	{
		if (o is JsonValue jv)
		{
			// A null wrapper is stored as JSON null.
			return jv.token ?? JValue.CreateNull();
		}
		return o == null ? JValue.CreateNull() : JToken.FromObject(o);
	}

	public JsonValue Get(string key)
	{
		JObject obj = token as JObject;
		// A non-object token or a null key gives a null value, and so does a missing key, for
		// which the Newtonsoft indexer returns null.
		return new JsonValue(obj != null && key != null ? obj[key] : null);
	}

	public JsonValue Get(int index)
	{
		JArray array = token as JArray;
		return new JsonValue(array != null && index >= 0 && index < array.Count ? array[index] : null);
	}

	/// <summary>Sets a key of an object (a repeated key replaces the value).</summary>
	public void Add(string key, object value)
	{
		((JObject)token)[key] = ToToken(value);
	}

	/// <summary>Appends to an array.</summary>
	public void Add(object value)
	{
		((JArray)token).Add(ToToken(value));
	}

	public bool IsNull()
	{
		return token == null || token.Type == JTokenType.Null;
	}

	public int GetLength()
	{
		// The property count for an object, the element count for an array, and 0 for a scalar or
		// null.
		return token is JContainer container ? container.Count : 0;
	}

	public string[] GetKeys()
	{
		List<string> keys = new List<string>();
		if (token is JObject obj)
		{
			foreach (JProperty p in obj.Properties())
			{
				keys.Add(p.Name);
			}
		}
		return keys.ToArray();
	}

	private double GetDouble()
	{
		if (IsNull())
		{
			return 0;
		}
		switch (token.Type)
		{
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Boolean:
				return token.Value<bool>() ? 1 : 0;
			case JTokenType.String:
				double d;
				// Strings are parsed with the invariant culture, so "1.5" reads as 1.5 whatever
				// the device locale; unparsable text gives 0.
				return double.TryParse(token.Value<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
			default:
				return 0;
		}
	}

	public long GetLong()
	{
		// Integer tokens are read as long directly, keeping digits a double would lose above 2^53.
		if (token != null && token.Type == JTokenType.Integer)
		{
			return token.Value<long>();
		}
		long l;
		if (token != null && token.Type == JTokenType.String && long.TryParse(token.Value<string>(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
		{
			return l;
		}
		// Everything else goes through GetDouble and truncates, so 2.9 or "2.9" gives 2.
		return (long)GetDouble();
	}

	public int GetInt()
	{
		return (int)GetLong();
	}

	public float GetFloat()
	{
		return (float)GetDouble();
	}

	public bool GetBoolean()
	{
		if (token != null && token.Type == JTokenType.String)
		{
			string s = token.Value<string>();
			// "true" in any case counts as true, and so does a nonzero number in text; "false" and
			// "0" give false.
			return s.Equals("true", StringComparison.OrdinalIgnoreCase) || GetDouble() != 0;
		}
		return GetDouble() != 0;
	}

	/// <summary>A string value as is, null as "", anything else as compact JSON.</summary>
	public string GetString()
	{
		if (IsNull())
		{
			return string.Empty;
		}
		return token.Type == JTokenType.String ? token.Value<string>() : token.ToString(Formatting.None);
	}

	/// <summary>Compact JSON text ("null" for a null value).</summary>
	public string ToJsonText()
	{
		return token == null ? "null" : token.ToString(Formatting.None);
	}

	public override string ToString()
	{
		return GetString();
	}
}
