/*
 * Result row for one logged operation, with a usuario, an optional fechaoper, the tipo, numero and
 * optional fechadoc of a document, and optional terceroID and articuloID codes. It also has text
 * fields prefixed nom next to tipooper, terceroID and articuloID.
 */
using System;

namespace ERP.Entities.Results.General
{
    public class LogTransacResult
    {
        public Int64 id { get; set; }
        public string usuario { get; set; }
        public DateTime? fechaoper { get; set; }
        public string tipooper { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime? fechadoc { get; set; }
        public string terceroID { get; set; }
        public string articuloID { get; set; }
        public string logpcname { get; set; }
        public string observa { get; set; }
        public string nomtipooper { get; set; }
        public string nomtercero { get; set; }
        public string nomarticulo { get; set; }
    }
}
