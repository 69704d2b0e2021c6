/*
 * Combines per-cuentaID totals with five BindingList collections of MovimientoContable_Result
 * rows, each a separate grouping that callers fill; the constructor makes every list empty rather
 * than null.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel;

    public class LibroAuxiliarCuentas_Result
    {
        /// <summary>
        /// BindingList raises ListChanged when rows are added or removed, which bound controls
        /// listen to.
        /// </summary>
        public BindingList<MovimientoContable_Result> Terceros { get; set; }
        public BindingList<MovimientoContable_Result> TercerosDocumentos { get; set; }
        public BindingList<MovimientoContable_Result> TercerosCCostosDocumentos { get; set; }
        public BindingList<MovimientoContable_Result> CCostosTercerosDocumentos { get; set; }
        public BindingList<MovimientoContable_Result> Documentos { get; set; }
        /// <summary>
        /// Creating every list up front lets callers Add rows at once; the setters are public, so a
        /// caller can still swap a list for another or for null.
        /// </summary>
        public LibroAuxiliarCuentas_Result()
        {
            Terceros = new BindingList<MovimientoContable_Result>();
            TercerosDocumentos = new BindingList<MovimientoContable_Result>();
            TercerosCCostosDocumentos = new BindingList<MovimientoContable_Result>();
            CCostosTercerosDocumentos = new BindingList<MovimientoContable_Result>();
            Documentos = new BindingList<MovimientoContable_Result>();
        }

        public string cuentaID { get; set; }
        public Nullable<decimal> salant { get; set; }
        public Nullable<decimal> debito { get; set; }
        public Nullable<decimal> credito { get; set; }
        public Nullable<decimal> saldo { get; set; }
        public Nullable<int> areadatosID { get; set; }
        public string nomcuenta { get; set; }
        public Nullable<int> tiposaldo { get; set; }
        public bool tienemenor { get; set; }
        public string codigopadre { get; set; }
        public int empresaID { get; set; }
    }
}
