/*
 * POS document row: id, tipo, numero, fecha, observac, vrtotal, the imputado and anulado flags,
 * and an integer estadofe with its estadotex text.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class DocumentoPOSForEmitidosResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public string observac { get; set; }
        public decimal vrtotal { get; set; }
        public bool imputado { get; set; }
        public bool anulado { get; set; }
        public int estadofe { get; set; }
        public string estadotex { get; set; }
    }
}
