/*
 * Holds one result row of text, amount, date and identifier values with no behaviour of its own.
 * Every property is a virtual auto-property, so a derived type can override any of them, and no
 * property is computed from another.
 */
using System;

namespace ERP.Entities.Mobile
{
    public class AproPedCarte_Result
    {
        public virtual string nombrecompleto { get; set; }
        /// <summary>
        /// cupo, plazo and saldoanticipo are non-nullable, so an unset instance reads 0 for them,
        /// while nullable amounts such as saldo and cupodispo read null until assigned.
        /// </summary>
        public virtual decimal cupo { get; set; }
        public virtual string califica { get; set; }
        public virtual System.Nullable<decimal> saldo { get; set; }
        public virtual System.Nullable<int> diasmora { get; set; }
        public virtual System.Nullable<int> diaspago { get; set; }
        public virtual string ciudad { get; set; }
        public virtual Nullable<System.DateTime> ultventa { get; set; }

        public virtual Nullable<bool> sel { get; set; }

        public virtual Nullable<int> cantped { get; set; }
        public virtual Nullable<decimal> totalped { get; set; }

        public virtual System.Nullable<decimal> saldovence { get; set; }
        public virtual int plazo { get; set; }

        public virtual decimal? cupodispo { get; set; }
        public virtual string terceroID { get; set; }
        public virtual string vendedorID { get; set; }
        public virtual string nomvendedor { get; set; }
        public virtual string condipagoID { get; set; }
        public virtual string nomcondipago { get; set; }
        public virtual int? empresaID { get; set; }
        public virtual decimal saldoanticipo { get; set; }
    }
}
