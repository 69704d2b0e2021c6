using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ERP.Domain.Components
{
    public static class Serializer 
    {
        #region Public Methods

        /// <summary>
        /// Method to convert a custom Object to XML and store it in a file
        /// </summary>
        /// <param name="t">Object that is to be serialized to XML</param>
        /// <param name="outFilename">Filename to store the Serialized string</param>
        /// <param name="inNameSpaces">Namespace to be set for the Serialized string</param>
        public static void SerializeToXML<T>(T t, string outFilename, XmlSerializerNamespaces inNameSpaces = null)
        {
            // The folder is created only when the path contains a backslash. A bare file name is
            // written relative to the current working directory.
            if (outFilename.Contains(@"\"))
            {
                var directory = Path.GetDirectoryName(outFilename);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            XmlSerializerNamespaces ns = inNameSpaces;
            // A single empty prefix/namespace pair suppresses the xsi and xsd declarations that
            // XmlSerializer otherwise adds.
            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            // Uses the runtime type rather than T, so a derived object passed as its base type is
            // written with all of its own members.
            XmlSerializer s = new XmlSerializer(t.GetType());
            TextWriter w = new StreamWriter(outFilename);
            s.Serialize(w, t, ns);
            w.Close();
        }

        public static string SerializeToXML<T>(T t, XmlSerializerNamespaces inNameSpaces = null)
        {
            XmlSerializerNamespaces ns = inNameSpaces;
            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            XmlSerializer s = new XmlSerializer(t.GetType());
            TextWriter w = new StringWriter();
            s.Serialize(w, t, ns);
            return w.ToString();
        }

        /// <summary>
        /// Method to reconstruct an Object from an XML file
        /// </summary>
        /// <param name="inFilename"></param>
        public static T DeserializeFromXML<T>(string inFilename)
        {
            // A missing file gets exactly one one-second wait, for example while another process
            // finishes writing it, before FileNotFoundException.
            if (!File.Exists(inFilename))
            {
                System.Threading.Thread.Sleep(1000);
            }

            if (File.Exists(inFilename))
            {
                XmlSerializer m_serializer = new XmlSerializer(typeof(T));
                TextReader m_textReader = new StreamReader(inFilename);
                var reader = new XmlTextReader(m_textReader);
                // With a null resolver, DTDs and external entities referenced by the file are not
                // fetched.
                reader.XmlResolver = null;
                try
                {
                    //Windows 10 sonderzeichen casting probleme
                    reader.Read();
                }
                catch
                {
                }

                var customObject = (T)(m_serializer.Deserialize(reader));
                m_textReader.Close();
                return customObject;
            }
            else
                throw new FileNotFoundException(inFilename);
        }

        /// <summary>
        /// Method to reconstruct an Object from XML string
        /// </summary>
        /// <param name="inString"></param>
        public static T DeserializeFromXML<T>(ref String inString)
        {
            XmlSerializer m_serializer = new XmlSerializer(typeof(T));
            TextReader m_textReader = new StringReader(inString);
            T s = (T)(m_serializer.Deserialize(m_textReader));
            m_textReader.Close();
            return s;
        }

        #endregion Public Methods

    }
}
