/*
 * Describes one line with debito and credito amounts, a cuentaID and display names of related
 * records. It derives from BindableBase but declares only auto-properties, so no change
 * notification comes from this class.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Document
{
    public class ItRecaudoVerifica_Result : BindableBase
    {
        public string cuentaID { get; set; }
        public string detalle { get; set; }
        public decimal debito { get; set; }
        public decimal credito { get; set; }
        public string nomtercero { get; set; }
        public string nomccosto { get; set; }
        public string cuotadocr { get; set; }
        public int? docrelaID { get; set; }
        public string tipnumdocrela { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword base serve as the property name; other code still reads
        /// it as base.
        /// </summary>
        public decimal @base { get; set; }
        public decimal? base2 { get; set; }
        public bool auto { get; set; }
        public string ref1 { get; set; }
        public string ref2 { get; set; }
        public string ref3 { get; set; }
        public int areadatosID { get; set; }
        public string nomareadatos { get; set; }
        public string nomcuenta { get; set; }
        /// <summary>
        /// debitoex and creditoex are separate amounts stored alongside debito and credito; nothing
        /// in this class keeps them in step.
        /// </summary>
        public decimal debitoex { get; set; }
        public decimal creditoex { get; set; }
        public string refpagoexterna { get; set; }
        public bool transacbancariacliente { get; set; }
        public DateTime? fechatransacbancaria { get; set; }
        public string bancotransacbancariaID { get; set; }
        public string nombancotransacbancaria { get; set; }
    }
}
