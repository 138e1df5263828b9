// Stand-in for the JSON helper (namespace Json) that PushAd reads config.json with; hands on to
// System.Text.Json. A missing key or index gives null.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace Json
{
    public class JsonProperty
    {
        readonly JsonElement m_Element;

        internal JsonProperty(JsonElement element)
        {
            m_Element = element;
        }

        public JsonProperty this[string key]
        {
            get { return m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(key, out JsonElement value) ? new JsonProperty(value) : null; }
        }

        public JsonProperty this[int index]
        {
            get { return m_Element.ValueKind == JsonValueKind.Array && index >= 0 && index < m_Element.GetArrayLength() ? new JsonProperty(m_Element[index]) : null; }
        }

        public List<JsonProperty> Items
        {
            get
            {
                List<JsonProperty> items = new List<JsonProperty>();
                if (m_Element.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in m_Element.EnumerateArray())
                    {
                        items.Add(new JsonProperty(item));
                    }
                }
                return items;
            }
        }

        public string Value
        {
            get { return m_Element.ValueKind == JsonValueKind.String ? m_Element.GetString() : m_Element.GetRawText(); }
        }

        public double Number
        {
            get { return m_Element.ValueKind == JsonValueKind.Number ? m_Element.GetDouble() : double.Parse(Value, CultureInfo.InvariantCulture); }
        }
    }

    public class JsonObject : JsonProperty
    {
        public JsonObject(string json) : base(JsonDocument.Parse(json).RootElement)
        {
        }
    }
}
