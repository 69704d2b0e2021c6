/*
 * Holds a flat set of values about one document. Its own fields sit beside values whose names
 * point to other records, such as tipodoc, docrela1, empresa and Programa. Every member is a plain
 * auto-property with no logic or change notification.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentInfoResult
    {
        public bool select { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int id { get; set; }
        /// <summary>
        /// Nullable, so a document with no docrela1 value carries null here rather than zero.
        /// </summary>
        public int? docrela1ID { get; set; }
        public string clasedoc { get; set; }
        public string ccostoID { get; set; }
        public string tipodocCcostoID { get; set; }
        public string terceroID1 { get; set; }
        public string terceroPadre1ID { get; set; }
        public bool tipodocInveperio { get; set; }
        public string bodegaoriID { get; set; }
        public string bodegadestID { get; set; }
        public bool tipodocPreconiva { get; set; }
        public System.DateTime fecha { get; set; }
        public bool docrela1EsSaldoinicial { get; set; }
        public int areadatosID { get; set; }
        public bool empresaInveperio { get; set; }
        public bool imputado { get; set; }
        public string conceptoID { get; set; }
        /// <summary>
        /// Three-state flag: null stays distinct from false, so test it with a null check or
        /// GetValueOrDefault.
        /// </summary>
        public bool? costeoauto { get; set; }
        public string observac { get; set; }
        public bool ivaconsumo { get; set; }
        public string estadofludoc { get; set; }
        public string tercero2ID { get; set; }
        public int? ProgramaID { get; set; }
        public string ProgramaCcostoID { get; set; }
    }
}
