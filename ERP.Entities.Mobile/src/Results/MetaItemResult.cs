/*
 * Holds one row of Meta identifiers, names for vendedor, articulo, marca and grupo, an optional
 * Fdesde to Fhasta range, and four decimal amounts.
 */
using System;

namespace ERP.Entities.Mobile.Results
{
    public class MetaItemResult
    {
        public int Id { get; set; }
        public int MetaID { get; set; }
        public string NombreMeta { get; set; }
        public int ClaseMeta { get; set; }
        public int DimensionMeta { get; set; }
        public string NombreClaseMeta { get; set; }
        public string VendedorID { get; set; }
        public string VendedorNombre { get; set; }
        public string ArticuloID { get; set; }
        public string ArticuloNombre { get; set; }
        public string MarcaID { get; set; }
        public string MarcaNombre { get; set; }
        public string GrupoID { get; set; }
        public string GrupoNombre { get; set; }
        public DateTime? Fdesde { get; set; }
        public DateTime? Fhasta { get; set; }
        public decimal ValorMeta { get; set; }
        public decimal ValorCumplido { get; set; }
        /// <summary>
        /// PorcentajeCumplimiento and ValorPendiente are stored as assigned; nothing here derives
        /// them from ValorMeta and ValorCumplido, so they keep their values when those change.
        /// </summary>
        public decimal PorcentajeCumplimiento { get; set; }
        public decimal ValorPendiente { get; set; }
        public string ValorDimension { get; set; }
    }
}
