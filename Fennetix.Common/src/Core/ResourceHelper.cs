/*
 * Both readers open the resource through OpenResource and dispose the stream once it has been
 * read. OpenResource throws FileNotFoundException, naming the resource and the assembly, instead
 * of returning null.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace Fennetix.Common.Core
{
    /// <summary>
    /// Reads a resource embedded in the assembly of the given type.
    /// </summary>
    public static class ResourceHelper
    {
        public static string GetDocumentAsString(string resourceName, Type assemblyType)
        {
            // StreamReader picks the encoding from a byte-order mark and otherwise reads UTF-8;
            // disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(OpenResource(resourceName, assemblyType)))
            {
                return reader.ReadToEnd();
            }
        }

        public static XDocument GetXMLDocument(string resourceName, Type assemblyType)
        {
            using (var stream = OpenResource(resourceName, assemblyType))
            {
                return XDocument.Load(stream);
            }
        }

        private static Stream OpenResource(string resourceName, Type assemblyType)
        {
            var assembly = assemblyType.Assembly;
            return assembly.GetManifestResourceStream(resourceName)
                ?? throw new FileNotFoundException($"Resource '{resourceName}' not found in {assembly.GetName().Name}.", resourceName);
        }
    }
}
