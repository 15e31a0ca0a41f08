using System.Collections.Generic;

namespace Framework.Common
{
    /// <summary>
    /// Reads a parsed JSON value (dictionaries, lists and plain values) by a slash path such as
    /// "picture/data/url".
    /// </summary>
    public class JsonNode
    {
        private readonly object _value;

        public JsonNode(object value)
        {
            _value = value;
        }

        public string GetString(string path, string defaultValue)
        {
            object value = _value;
            foreach (var key in path.Split('/'))
            {
                var dictionary = value as IDictionary<string, object>;
                if (dictionary == null || !dictionary.TryGetValue(key, out value))
                {
                    return defaultValue;
                }
            }
            return value != null ? value.ToString() : defaultValue;
        }
    }
}
