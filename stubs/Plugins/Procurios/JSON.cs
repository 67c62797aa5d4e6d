// Stand-in for Procurios' JSON class: encodes objects to JSON text; decodes JSON text to Hashtable, ArrayList,
// double, bool, string or null, and gives null for invalid text.
using System.Collections;
using System.Text.Json;

namespace Procurios.Public {
	public class JSON {
		public static string JsonEncode (object json) {
			return JsonSerializer.Serialize(json);
		}

		public static object JsonDecode (string json) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return toObject(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object toObject (JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = toObject(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(toObject(item));
				return list;
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
