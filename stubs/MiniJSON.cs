// Stand-in for the public-domain MiniJSON, outside code that no registry serves: its one called
// member, with the parsing handed on to System.Text.Json.
using System.Collections;
using System.Linq;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>
	/// Objects come as Hashtable, arrays as ArrayList, numbers as double; null for text that is not
	/// JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return Value(document.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Value(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Value(property.Value);
				return table;
			case JsonValueKind.Array:
				return new ArrayList(element.EnumerateArray().Select(Value).ToArray());
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
