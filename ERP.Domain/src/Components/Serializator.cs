using System;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Xml.Serialization;

namespace ERP.Domain.Components
{
    public static class Serializator
    {
        /// <summary>
        /// Serializes as the runtime type of the entity. For an Entity Framework proxy, its
        /// base type is used, which is the mapped entity class.
        /// </summary>
        public static string GetSerializedEntity(DbEntityEntry dbEntityEntry)
        {
            Type runtimeType = dbEntityEntry.Entity.GetType();
            Type classType = runtimeType.Namespace == "System.Data.Entity.DynamicProxies" ? runtimeType.BaseType : runtimeType;
            XmlSerializer serializer = new XmlSerializer(classType);
            var daten = dbEntityEntry.Entity;

            string xml = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(stringWriter))
                {
                    serializer.Serialize(xmlWriter, daten);
                    xml = stringWriter.ToString();
                }
            }

            return xml;
        }
    }
}
