/*
 * Row with nombre, a decimal dif, textogeneral1 and a nullable fecha1, where null means no date.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class ResolInfoResult
    {
        public string nombre{ get; set; }

        public decimal dif { get; set; }

        public string textogeneral1 { get; set; }

        public DateTime? fecha1{ get; set; }
    }
}
