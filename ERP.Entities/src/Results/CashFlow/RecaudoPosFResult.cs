/*
 * Row for a documentoID with its tipo, numero and numeroint, the itcontabID and itfpagoID links, a
 * concilia flag, a decimal vrfpago and a nullable chequeID. A nullable docrelaID points to a
 * related document whose fields carry an R suffix.
 */
using System;

namespace ERP.Entities.Results.CashFlow
{
    public class RecaudoPosFResult
    {
        public int documentoID { get; set; }

        public string tiponumero { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public int numeroint { get; set; }

        public string terceroID1 { get; set; }

        public string cobradorID { get; set; }

        public int itcontabID { get; set; }

        public int itfpagoID { get; set; }

        public bool concilia { get; set; }

        /// <summary>
        /// Null when there is no related document, and the R fields are then unset.
        /// </summary>
        public int? docrelaID { get; set; }

        public string tiponumeror { get; set; }

        public string tipoR { get; set; }

        public string numeroR { get; set; }

        public int numerointR { get; set; }

        public string cuotadocR { get; set; }

        public Guid? chequeID { get; set; }

        public decimal vrfpago { get; set; }

        public string numexterno { get; set; }
    }
}
