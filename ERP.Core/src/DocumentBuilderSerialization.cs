/*
 * Converts document-builder object graphs to and from compact JSON with Newtonsoft.Json.
 * Serialization uses DocumentBuilderEFContractResolver, which keeps only string and value-type
 * properties for most types. This drops navigation properties and collections, which would
 * otherwise pull in whole entity graphs. Reference loops that remain are ignored, and null values
 * are omitted in both directions. Deserialization uses default contracts, so incoming JSON is not
 * filtered by type. DocumentBuilderSLContractResolver takes a different approach and removes a
 * fixed list of named navigation properties per type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ERP.Core
{
    public class DocumentBuilderSerialization
    {
        /// <summary>
        /// Formatting.None produces single-line JSON, and because nulls are skipped, the absent
        /// properties come back as their defaults when deserialized.
        /// </summary>
        public static string SerializeDocumentBuilder(object docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Ignoring loops makes a back-reference get skipped instead of throwing a
            // self-referencing loop exception.
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            settings.NullValueHandling = NullValueHandling.Ignore;
            // A new resolver is created on each call, so any caching across calls depends on the
            // resolver's static dictionary.
            settings.ContractResolver = new DocumentBuilderEFContractResolver();

            return JsonConvert.SerializeObject(docElements, Newtonsoft.Json.Formatting.None, settings);
        }

        public static T DeSerializeDocumentBuilder<T>(string docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;

            return JsonConvert.DeserializeObject<T>(docElements, settings);
        }

        /// <summary>
        /// Non-generic shortcut that has the same effect as
        /// DeSerializeDocumentBuilder&lt;DocumentBuilderElements&gt;.
        /// </summary>
        public static DocumentBuilderElements DeSerializeDocumentBuilder(string docElements)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.DeserializeObject<DocumentBuilderElements>(docElements, settings);
        }
    }

    public class DocumentBuilderSLContractResolver : DefaultContractResolver
    {
        public DocumentBuilderSLContractResolver() { }

        protected override JsonStringContract CreateStringContract(Type objectType)
        {
            return base.CreateStringContract(objectType);
        }

        /// <summary>
        /// Types are matched by their short Name only, so any class called documento, itart,
        /// itfpago or articulo gets the exclusions whatever its namespace.
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var props = base.CreateProperties(type, memberSerialization);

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

            // Types not listed keep every property the base resolver produced.
            if (excludedProperties != null)
                props = props.Where(p => !excludedProperties.Contains(p.PropertyName)).ToList();
            return props;
        }
    }

    public class DocumentBuilderEFContractResolver : DefaultContractResolver
    {
        public DocumentBuilderEFContractResolver() { }

        /// <summary>
        /// Property lists are cached per type in a static dictionary shared by all instances and
        /// locked on each access.
        /// </summary>
        static Dictionary<Type, List<JsonProperty>> Props { get; } = new Dictionary<Type, List<JsonProperty>>();

        /// <summary>
        /// The list is checked under the lock and stored under a second lock, while the base
        /// property build runs outside both. Two threads that miss on the same type can each build
        /// the list, and the later store wins.
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            lock (Props)
            {
                if (Props.ContainsKey(type))
                    return Props[type];
            }

            var props = base.CreateProperties(type, memberSerialization).ToList();

            // DocumentBuilderElements keeps all its properties, including collections, and is
            // never cached, so it acts as the root whose child elements are then filtered type by
            // type.
            if (type.Name == "DocumentBuilderElements")
                return props;
            else if (type.Name == "tipodoc")
            {
                Type tstring = typeof(string);
                props = props.Where(p => p.PropertyType == tstring || p.PropertyType.IsValueType).ToList();
                return props;
            }
            else
            {
                Type tstring = typeof(string);
                // IsValueType keeps numbers, bools, enums, DateTime and their nullable forms.
                // Every class-typed property other than string is removed, such as related
                // entities or item collections.
                props = props.Where(p => p.PropertyType == tstring || p.PropertyType.IsValueType).ToList();
                lock (Props)
                    Props[type] = props;
                return props;
            }
        }
    }

    public class DocumentSerialization
    {

    }
}
