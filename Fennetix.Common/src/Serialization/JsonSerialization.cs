/*
 * JSON helpers that share one settings object, so Serialize, Deserialize and the ObjectToJson
 * extension all behave alike. A property that would loop back to an object already being written
 * is left out instead of throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fennetix.Common.Serialization
{
    public static class JsonSerialization
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>
        /// The text of one top-level property of a JSON object, or null when it is absent.
        /// </summary>
        public static string GetTokenAsString(string json, string tokenName)
        {
            // Nested values come back as their JSON text, and strings come back without quotes;
            // Parse throws when the root is not an object.
            return JObject.Parse(json)[tokenName]?.ToString();
        }
    }

    public static class Extensions
    {
        public static string ObjectToJson(this object value)
        {
            return JsonSerialization.Serialize(value);
        }
    }
}
