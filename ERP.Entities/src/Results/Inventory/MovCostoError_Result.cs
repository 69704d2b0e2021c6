/*
 * Describes one movement's costing state: the document's tipo, numero, fecha and ids, the article
 * and presentacion, unit and total costs, the costerror code, msjerror and msjestado, and the
 * repaired costs with their differences. Every property is virtual, so a derived class or proxy
 * can override each one.
 */
using System;


namespace ERP.Entities.Results.Inventory
{
    public class MovCostoError_Result
    {
        public virtual string tipo { get; set; }
        public virtual string numero { get; set; }
        public virtual DateTime fecha { get; set; }
        public virtual int documentoID { get; set; }
        /// <summary>
        /// itemsID is nullable while itcontabID and documentoID are not, so a row can lack an
        /// itemsID but always carries the other two.
        /// </summary>
        public virtual Nullable<int> itemsID { get; set; }
        public virtual int itcontabID { get; set; }
        public virtual string articuloID { get; set; }
        public virtual string nomarticulo { get; set; }
        public virtual string presentacion { get; set; }
        public virtual decimal vrunit { get; set; }
        public virtual decimal vrcosto { get; set; }
        public virtual decimal vrcostototal { get; set; }
        /// <summary>
        /// costerror, costeado and the four repair and difference amounts are nullable, so null
        /// stays distinct from zero or false.
        /// </summary>
        public virtual Nullable<short> costerror { get; set; }
        public virtual bool imputado { get; set; }
        public virtual Nullable<bool> costeado { get; set; }
        public virtual Nullable<decimal> vrcostorepara { get; set; }
        public virtual Nullable<decimal> vrcostoreparatotal { get; set; }
        public virtual Nullable<decimal> difcostouni { get; set; }
        public virtual Nullable<decimal> difcostototal { get; set; }
        public virtual string msjerror { get; set; }
        public virtual string msjestado { get; set; }
        public virtual int empresaID { get; set; }
    }
}
