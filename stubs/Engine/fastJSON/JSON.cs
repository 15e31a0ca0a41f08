// Stand-in for the fastJSON library: Parse hands on to .NET's System.Text.Json and gives the
// library's shapes, a Dictionary<string, object> for an object, a List<object> for an array, and
// strings, doubles, bools or null for the values.
using System.Linq;
using System.Text.Json;

namespace fastJSON
{
    public class JSON
    {
        public static JSON Instance { get; } = new JSON();

        public object Parse(string json)
        {
            using (var document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
