/*
 * Holds one points entry for a customer: date, point amount and a note. Nothing here restricts the
 * point value to positive numbers.
 */
using System;

namespace ERP.Entities.Results.Sales.Loyalty
{
    public class NovePuntosResult
    {
        public int id { get; set; }
        public string clienteID { get; set; }
        public DateTime? fecha { get; set; }
        public int puntos { get; set; }
        public string observa { get; set; }
    }
}
