/*
 * Middle level of a three-level row tree: RecordVentasCompacto_Result holds a list of these, and
 * each of these holds nine lists of RecordVentasCompactoMovimiento_Result. The constructor creates
 * every list empty, so a new instance has no null collection unless a caller assigns null through
 * the public setters. The lists are BindingList, which raises ListChanged when items are added,
 * removed or replaced, so data-bound views can follow changes.
 */
using System.ComponentModel;

namespace ERP.Entities.Results
{
    public class RecordVentasCompactoGrupos_Result
    {
        /// <summary>
        /// These summary members have the same names and types as members of
        /// RecordVentasCompactoMovimiento_Result, but nothing here totals the child lists into
        /// them.
        /// </summary>
        public int? ano { get; set; }
        public int? mes { get; set; }
        public string? vendedorID { get; set; }
        public string? grupoID { get; set; }
        public string? nomvendedor { get; set; }
        public string? nomgrupo { get; set; }
        public decimal? cantidad { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? vrdevol { get; set; }
        public decimal? cantdevol { get; set; }
        public decimal? bonifica { get; set; }
        public decimal? pRent { get; set; }
        public decimal? pUti { get; set; }
        public decimal? vrutilidad { get; set; }
        public string? proveedorID { get; set; }
        public string? nomprov { get; set; }

        /// <summary>
        /// RecordMovVend sits beside eight numbered lists. Nothing in the class ties a list's
        /// number to a grupoID value or keeps a row out of more than one list.
        /// </summary>
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVend { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo1 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo2 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo3 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo4 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo5 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo6 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo7 { get; set; }
        public BindingList<RecordVentasCompactoMovimiento_Result> RecordMovVendGrupo8 { get; set; }

        /// <summary>
        /// Each assignment backs the no-null guarantee; dropping one leaves that list null, so a
        /// later Add on it throws NullReferenceException.
        /// </summary>
        public RecordVentasCompactoGrupos_Result()
        {
            RecordMovVend = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo1 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo2 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo3 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo4 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo5 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo6 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo7 = new BindingList<RecordVentasCompactoMovimiento_Result>();
            RecordMovVendGrupo8 = new BindingList<RecordVentasCompactoMovimiento_Result>();
        }
    }
}
