/*
 * Shapes one result row per terceroID with vendedor, condipago and amount columns, as plain
 * auto-properties with no behaviour.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class AproPedCarte_Result
    {
        public string terceroID { get; set; }
        public string nombrecompleto { get; set; }
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }
        public string califica { get; set; }
        /// <summary>
        /// Most date, count and amount fields are nullable, so a row can lack them; among the
        /// non-string fields only plazo, cupo and empresaID always hold a value, 0 when unset.
        /// </summary>
        public Nullable<System.DateTime> ultventa { get; set; }
        public int plazo { get; set; }
        public Nullable<int> cantped { get; set; }
        public Nullable<decimal> totalped { get; set; }
        public decimal cupo { get; set; }
        public Nullable<decimal> cupodispo { get; set; }
        public string ciudad { get; set; }
        public Nullable<decimal> saldo { get; set; }
        public Nullable<decimal> saldovence { get; set; }
        public Nullable<int> diasmora { get; set; }
        public Nullable<int> diaspago { get; set; }
        /// <summary>
        /// sel is a nullable bool, so code reading it must handle null apart from false.
        /// </summary>
        public Nullable<bool> sel { get; set; }
        public string condipagoID { get; set; }
        public string nomcondipago { get; set; }
        public int empresaID { get; set; }
        public Nullable<decimal> saldoanticipo { get; set; }
    }
}
