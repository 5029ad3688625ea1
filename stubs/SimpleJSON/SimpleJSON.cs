// Stand-in for SimpleJSON: plain, handed on to System.Text.Json; not the real library.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }
    }

    /// <summary>A parsed value; a missing key or index gives an empty node (AsInt 0).</summary>
    public class JSONNode
    {
        readonly JsonNode node;

        public JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonNode value = null;
                if (node is JsonObject)
                    ((JsonObject)node).TryGetPropertyValue(aKey, out value);
                return new JSONNode(value);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JsonArray array = node as JsonArray;
                return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
            }
        }

        public int AsInt
        {
            get
            {
                if (!(node is JsonValue))
                    return 0;
                string text = node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
                double value;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
            }
        }
    }
}
