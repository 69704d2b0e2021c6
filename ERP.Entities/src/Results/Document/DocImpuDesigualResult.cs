/*
 * Carries a document's id, tipo, numero, dates and vrtotal together with totaldb, totalcr and
 * diferencia; nothing here derives diferencia from the two totals, so it holds whatever value is
 * assigned.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class DocImpuDesigualResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public DateTime? logfecreo { get; set; }
        public decimal vrtotal { get; set; }
        public bool? costeado { get; set; }
        public decimal totaldb { get; set; }
        public decimal totalcr { get; set; }
        public decimal diferencia { get; set; }
    }
}
