// Stand-in for Photon's binary protocol: one JSON object per line (UTF-8), shared by the peer stand-in and stubs/GameServer.
namespace PhotonWire
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Text.Encodings.Web;
	using System.Text.Json;

	// {"kind":"request"|"response"|"event","op":byte,"code":short,"params":{"<byte>":value}}
	internal sealed class WireMessage
	{
		public string Kind = "request";
		public byte Op;
		public short Code;
		public Dictionary<byte, object> Params = new Dictionary<byte, object>();

		static readonly char[] Marks = { '.', 'E', 'e' };
		static readonly JsonWriterOptions Opts = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public string ToLine()
		{
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, Opts))
			{
				w.WriteStartObject();
				w.WriteString("kind", Kind);
				w.WriteNumber("op", Op);
				w.WriteNumber("code", Code);
				w.WriteStartObject("params");
				foreach (var p in Params)
				{
					w.WritePropertyName(p.Key.ToString(CultureInfo.InvariantCulture));
					switch (p.Value)
					{
						case null: w.WriteNullValue(); break;
						case bool b: w.WriteBooleanValue(b); break;
						case int i: w.WriteNumberValue(i); break;
						case long l: w.WriteNumberValue(l); break;
						case byte by: w.WriteNumberValue(by); break;
						case short s: w.WriteNumberValue(s); break;
						// doubles always carry a '.' or exponent so they read back as double
						case double d: Dbl(w, d); break;
						case float f: Dbl(w, f); break;
						// Other types, arrays and Hashtables among them, go out as their ToString
						// text; Photon's protocol keeps them typed.
						default: w.WriteStringValue(p.Value.ToString()); break;
					}
				}
				w.WriteEndObject();
				w.WriteEndObject();
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Dbl(Utf8JsonWriter w, double d)
		{
			var t = d.ToString("R", CultureInfo.InvariantCulture);
			w.WriteRawValue(t.IndexOfAny(Marks) < 0 ? t + ".0" : t);
		}

		public static WireMessage Parse(string line)
		{
			using (var doc = JsonDocument.Parse(line))
			{
				var r = doc.RootElement;
				var m = new WireMessage();
				JsonElement e;
				if (r.TryGetProperty("kind", out e)) m.Kind = e.GetString();
				if (r.TryGetProperty("op", out e)) m.Op = e.GetByte();
				if (r.TryGetProperty("code", out e)) m.Code = e.GetInt16();
				if (r.TryGetProperty("params", out e))
					foreach (var p in e.EnumerateObject())
						m.Params[byte.Parse(p.Name, CultureInfo.InvariantCulture)] = Value(p.Value);
				return m;
			}
		}

		static object Value(JsonElement v)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.String: return v.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					// Numbers read back only as int, long or double, so a byte, short or float
					// comes back widened, unlike Photon.
					if (v.GetRawText().IndexOfAny(Marks) >= 0) return v.GetDouble();
					int i;
					if (v.TryGetInt32(out i)) return i;
					return v.GetInt64();
				case JsonValueKind.Null: return null;
				default: return v.GetRawText();
			}
		}
	}
}
