// Stand-in for the third-party JSONObject script: parses a JSON text (System.Text.Json underneath) and
// gives fields, array items and string values as the scripts read them. Text that is not JSON gives an
// empty object.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement m_Element;
	readonly bool m_Valid;

	public JSONObject(string text)
	{
		try { m_Element = JsonDocument.Parse(text).RootElement; m_Valid = true; }
		catch (JsonException) { m_Valid = false; }
	}
	JSONObject(JsonElement element) { m_Element = element; m_Valid = true; }

	/// <summary>The field of that name, or null when there is none.</summary>
	public JSONObject GetField(string name)
	{
		if (m_Valid && m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(name, out JsonElement e)) return new JSONObject(e);
		return null;
	}

	/// <summary>A string value (a number's text too).</summary>
	public string str
	{
		get
		{
			if (!m_Valid) return null;
			if (m_Element.ValueKind == JsonValueKind.String) return m_Element.GetString();
			return m_Element.ValueKind == JsonValueKind.Number ? m_Element.GetRawText() : null;
		}
	}

	public int Count
	{
		get
		{
			if (!m_Valid) return 0;
			if (m_Element.ValueKind == JsonValueKind.Array) return m_Element.GetArrayLength();
			int n = 0;
			if (m_Element.ValueKind == JsonValueKind.Object) foreach (JsonProperty p in m_Element.EnumerateObject()) n++;
			return n;
		}
	}

	public JSONObject this[int index] { get { return new JSONObject(m_Element[index]); } }

	public override string ToString() { return m_Valid ? m_Element.GetRawText() : "null"; }
}
