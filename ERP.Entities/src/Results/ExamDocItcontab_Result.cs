/*
 * Holds one row of account, amount, item, warehouse, reference and data-area values as get/set
 * auto-properties, with no logic. Most members are non-nullable, so an unset decimal reads 0 and
 * an unset string reads null. IDE1006 is silenced for the lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class ExamDocItcontab_Result
    {
        public string cuentaID { get; set; }
        public string detalle { get; set; }
        /// <summary>
        /// debito and credito are non-nullable decimals defaulting to 0, while debitoex and
        /// creditoex below are nullable and can stay null.
        /// </summary>
        public decimal debito { get; set; }
        public decimal credito { get; set; }
        public string nomtercero { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        public decimal cantidad { get; set; }
        public string nombodega { get; set; }
        public string nomccosto { get; set; }
        public string cuotadocr { get; set; }
        /// <summary>
        /// docrelaID is a string in this class, while other classes here declare it int?.
        /// </summary>
        public string docrelaID { get; set; }
        /// <summary>
        /// The @ prefix makes the keyword base usable as an identifier; the property's runtime name
        /// is plain "base". base2 is nullable, unlike this one.
        /// </summary>
        public decimal @base { get; set; }
        public decimal? base2 { get; set; }
        /// <summary>
        /// Plain bool, so an unset value reads false.
        /// </summary>
        public bool auto { get; set; }
        public string ref1 { get; set; }
        public string ref2 { get; set; }
        public string ref3 { get; set; }
        public int areadatosID { get; set; }
        public string nomareadatos { get; set; }
        public string? nomcuenta { get; set; }
        public decimal? debitoex { get; set; }
        public decimal? creditoex { get; set; }
        public int empresaID { get; set; }
    }
}
#pragma warning restore IDE1006
