using System;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Xml.Serialization;

namespace ERP.Domain.Components
{
    public static class Serializator
    {
        /// <summary>
        /// Serializes as the base type of the runtime entity. For an Entity Framework proxy, that
        /// base type is the mapped entity class.
        /// </summary>
        public static string GetSerializedEntity(DbEntityEntry dbEntityEntry)
        {
            Type classType = dbEntityEntry.Entity.GetType().BaseType;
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
