/*
 * Has the same members as the other two POS document rows, except that the integer state field is
 * named estado rather than estadofe.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class DocumentoPOSForSincResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public string observac { get; set; }
        public decimal vrtotal { get; set; }
        public bool imputado { get; set; }
        public bool anulado { get; set; }
        public int estado { get; set; }
        public string estadotex { get; set; }
    }
}
