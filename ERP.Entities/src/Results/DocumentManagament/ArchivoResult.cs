/*
 * Flat result row with an integer id, a clasifidocID reference with text fields beside it, estado,
 * tipo and ubicacion strings, and optional audit dates and users. It has no behaviour.
 */
using System;

namespace ERP.Entities.Results.DocumentManagament
{
    public class ArchivoResult
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string observacion { get; set; }
        public int clasifidocID { get; set; }
        public string nomclasifidoc { get; set; }
        public string nomprocenegocio { get; set; }
        public string estado { get; set; }
        public string tipo { get; set; }
        public int versiona;
        public string urldropbox { get; set; }
        public string ubicacion { get; set; }
        /// <summary>
        /// Null when no date was supplied; fupdate follows the same rule.
        /// </summary>
        public DateTime? fcreo { get; set; }
        public string creadopor { get; set; }
        public DateTime? fupdate { get; set; }
        public string modifipor { get; set; }
    }
}
