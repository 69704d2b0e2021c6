/*
 * Writes a documento to compact JSON and reads it back with Newtonsoft.Json, ignoring nulls and
 * reference loops; it uses the default contract resolver, so unlike DocumentBuilderSerialization
 * it removes no properties by type name.
 */
using ERP.Entities.Mobile;
using Newtonsoft.Json;

namespace ERP.Core.Mobile
{
    public class DocumentSerialization
    {
        public static string SerializeDocument(documento doc)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            settings.NullValueHandling = NullValueHandling.Ignore;

            return JsonConvert.SerializeObject(doc, Formatting.None, settings);
        }

        public static documento DeSerializeDocument(string doc)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            return JsonConvert.DeserializeObject<documento>(doc, settings);
        }
    }
}
