/*
 * Holds one asset balance row to depreciate: balance and depreciated balance, the depreciation
 * account and two expense accounts, months, salvage value and percentage, the second expense
 * percentage, the method, the book and the consumption factor.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldosParaDepreciar_Result
    {
        public string cuentaID { get; set; }

        public string articuloID { get; set; }

        public Nullable<decimal> vrSaldo { get; set; }

        public Nullable<decimal> vrSaldoDep { get; set; }

        public string ccostoID { get; set; }

        public int areadatosID { get; set; }

        public string ctadepID { get; set; }

        public string ctagastoID { get; set; }

        public string ctagasto2ID { get; set; }

        public int meses { get; set; }

        public decimal vrsalva { get; set; }

        public decimal psalva { get; set; }

        public decimal porcegas2 { get; set; }

        public string terceroID { get; set; }

        public int empresaID { get; set; }

        /// <summary>
        /// metododeprecia is a plain int code; the class attaches no meaning to its values.
        /// </summary>
        public int metododeprecia { get; set; }

        public long librodepreciaID { get; set; }

        public string nomlibrodeprecia { get; set; }

        /// <summary>
        /// factorconsumoID is nullable, unlike librodepreciaID, so a row may carry a book without a
        /// consumption factor.
        /// </summary>
        public Nullable<long> factorconsumoID { get; set; }

        public decimal consumoestimado { get; set; }

        public string nomcuentaactivofijo { get; set; }

        public int areadatosdepreciaID { get; set; }
    }
}
