/*
 * Bundles a documento and a tipodoc with key values, several states and a StatusMessage, as plain
 * properties.
 */
namespace ERP.Entities.Results.Document
{
    public class QueueDocument
    {
        public documento documento { get; set; }
        public int documentoID { get; set; }
        public tipodoc TipoDoc { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public byte[] versionfila { get; set; }
        public short estado { get; set; }
        public short estadoproceso { get; set; }
        public string estadohistorico { get; set; }
        public string estadofludoc { get; set; }
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check. estadohistorico
        /// is a separate single string that is not kept in step with it.
        /// </summary>
        public List<string> estadoshistoricos { get; set; } = new List<string>();        
        public string StatusMessage { get; set; }
    }
}
