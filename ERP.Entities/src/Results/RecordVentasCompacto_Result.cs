/*
 * Top level of the compacto row tree. Besides its own totals it owns a BindingList of
 * RecordVentasCompactoGrupos_Result, which the constructor creates empty so it is not null on a
 * new instance.
 */
using System.ComponentModel;
using ERP.Entities;

namespace ERP.Entities.Results
{
    public class RecordVentasCompacto_Result
    {
        public int? ano { get; set; }
        public int? mes { get; set; }
        public string? vendedorID { get; set; }
        public string? grupoID { get; set; }
        /// <summary>
        /// valores, valoresDevol and the vr- amounts are stored per row; nothing here sums them
        /// from RecordMovGrupo.
        /// </summary>
        public decimal? valores { get; set; }
        public decimal? valoresDevol { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? vriva { get; set; }
        public decimal? vrimpbolsa { get; set; }
        public decimal? vripocon { get; set; }
        public int? areadatosID { get; set; }
        public string? nomvendedor { get; set; }
        public string? proveedorID { get; set; }
        public string? nomprov { get; set; }

        public BindingList<RecordVentasCompactoGrupos_Result> RecordMovGrupo { get; set; }

        public RecordVentasCompacto_Result()
        {
            RecordMovGrupo = new BindingList<RecordVentasCompactoGrupos_Result>();
        }
    }
}
