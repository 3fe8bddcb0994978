// Stand-in for MiniJSON, on System.Text.Json: objects are Hashtables, arrays ArrayLists,
// numbers doubles; a body that is not JSON decodes to null.
using System.Collections;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class MiniJSON
{
	static bool lastSuccess = true;

	public static bool lastDecodeSuccessful() { return lastSuccess; }

	public static object jsonDecode(string json)
	{
		try
		{
			using (var doc = JsonDocument.Parse(json ?? ""))
			{
				lastSuccess = true;
				return Convert(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			lastSuccess = false;
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (var p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Convert).ToArray());
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object json) { return Node(json)?.ToJsonString() ?? "null"; }

	static JsonNode Node(object o)
	{
		switch (o)
		{
			case null: return null;
			case string s: return JsonValue.Create(s);
			case bool b: return JsonValue.Create(b);
			case IDictionary d:
				var obj = new JsonObject();
				foreach (DictionaryEntry entry in d) obj[entry.Key.ToString()] = Node(entry.Value);
				return obj;
			case IEnumerable list:
				var array = new JsonArray();
				foreach (var item in list) array.Add(Node(item));
				return array;
			default: return JsonValue.Create(System.Convert.ToDouble(o));
		}
	}
}
