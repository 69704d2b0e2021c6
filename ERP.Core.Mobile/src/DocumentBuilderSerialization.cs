/*
 * Converts document-builder objects to and from compact JSON with Newtonsoft.Json. Serializing
 * skips nulls and reference loops and uses DocumentBuilderSLContractResolver, which drops listed
 * child collections and navigation properties by type name. Deserializing uses the default
 * resolver with nulls ignored, and the DocumentBuilderElements overload fills the temp ID and date
 * from the draft values. DocumentBuilderEFContractResolver is a separate resolver that keeps only
 * string and value-type properties and caches the result per type in a static dictionary.
 */
using Fennetix.Common.Data.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Mobile
{
    public class DocumentBuilderSerialization
    {
        public static string SerializeDocumentBuilder(object docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // With Ignore, the serializer does not throw when the object graph refers back to
            // itself; it leaves the looping reference out of the output.
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.ContractResolver = new DocumentBuilderSLContractResolver();

            return JsonConvert.SerializeObject(docElements, Formatting.None, settings);
        }

        public static T DeSerializeDocumentBuilder<T>(string docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            return JsonConvert.DeserializeObject<T>(docElements, settings);
        }

        public static DocumentBuilderElements DeSerializeDocumentBuilder(string docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;


            DocumentBuilderElements instance = JsonConvert.DeserializeObject<DocumentBuilderElements>(docElements, settings);
            // Draft values fill the temp fields only when the temp field is null, so a temp value
            // already in the JSON wins; for example, DocumentDraftID set and DocumentTempID absent
            // gives a DocumentTempID equal to the draft ID.
            if (instance.DocumentDraftID != null)
                if (instance.DocumentTempID == null)
                    instance.DocumentTempID = instance.DocumentDraftID;

            if (instance.DocumentDraftDate != null)
                if (instance.DocumentTempDate == null)
                    instance.DocumentTempDate = instance.DocumentDraftDate;

            return instance;
        }
    }

    public class DocumentBuilderSLContractResolver : DefaultContractResolver
    {
        protected override JsonStringContract CreateStringContract(Type objectType)
        {
            JsonStringContract c = base.CreateStringContract(objectType);

            return c;
        }

        /// <summary>
        /// Matching uses the exact CLR type name and the JSON property name, and is case-sensitive:
        /// a documento loses itarts, itcontabs and itfpagos, while a type named Documento keeps
        /// them. Types not listed keep every property.
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var properties = base.CreateProperties(type, memberSerialization);
            string[] excludedProperties = null;

            if (type.Name == "documento")
            {
                excludedProperties = new string[] { "itarts", "itcontabs", "itfpagos" };
            }
            else if (type.Name == "itart")
            {
                excludedProperties = new string[] { "articulo" };
            }
            else if (type.Name == "itfpago")
            {
                excludedProperties = new string[] { "fpago" };
            }
            else if (type.Name == "articulo")
            {
                excludedProperties = new string[] { "grupo" };
            }

            if (excludedProperties != null)
                properties = properties.Where(p => !excludedProperties.Contains(p.PropertyName)).ToList();


            return properties;
        }
    }

    public class DocumentBuilderEFContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// This dictionary is static, so every instance of this resolver shares the filtered lists
        /// for the life of the process. Only types other than tipodoc and DocumentBuilderElements
        /// are stored in it.
        /// </summary>
        static Dictionary<Type, List<JsonProperty>> Props = new Dictionary<Type, List<JsonProperty>>();

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            if (Props.ContainsKey(type))
                return Props[type];

            var properties = base.CreateProperties(type, memberSerialization);
            List<JsonProperty> props = properties.ToList();

            // DocumentBuilderElements keeps every property. Every other type keeps only strings
            // and value types, so collections and references to other entities are dropped, while
            // nullable numbers, dates and booleans stay because Nullable<T> is a value type.
            if (type.Name != "DocumentBuilderElements")
            {
                if (type.Name == "tipodoc")
                {
                    //Dejar sólo la información que necesitamos de tipodoc: string y valuetypes
                    Type tstring = typeof(string);
                    props = props.Where(p => p.PropertyType == tstring || p.PropertyType.IsValueType).ToList();

                }
                else
                {

                    //Dejar sólo la información que necesitamos de todos los objetos: string y valuetypes
                    Type tstring = typeof(string);
                    props = props.Where(p => p.PropertyType == tstring || p.PropertyType.IsValueType).ToList();

                    Props.Add(type, props);

                }
            }

            return props;
        }
    }

}
