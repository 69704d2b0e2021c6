/*
 * Holds one inventory balance row per warehouse and article: quantity expressed as packaging,
 * default presentation and loose units, costs, prices with and without VAT, profit, weight, and
 * the article's group, parent group, brand and line names. The class only stores values; it
 * computes neither the split of Cantidad into CantEmbalaje, CantPresentacion and CantUndSueltas
 * nor any price or weight total.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldosInventarioX_Result
    {
        public string bodegaID { get; set; }

        public string ctainventID { get; set; }

        public string articuloID { get; set; }

        public string Articulo { get; set; }

        public string Linea { get; set; }

        public string Presentacion { get; set; }

        /// <summary>
        /// FactorPresPredet and FactorEmbalaje are nullable ints, so code that divides by them must
        /// handle both null and zero.
        /// </summary>
        public Nullable<int> FactorPresPredet { get; set; }

        public Nullable<decimal> Cantidad { get; set; }

        public Nullable<decimal> Impoconsumo { get; set; }

        public Nullable<decimal> CantEmbalaje { get; set; }

        public string NomPresEmbalaje { get; set; }

        public Nullable<int> FactorEmbalaje { get; set; }

        public Nullable<decimal> CantPresentacion { get; set; }

        public string NomPresPredet { get; set; }

        public Nullable<decimal> CantUndSueltas { get; set; }

        public string NomPresUndReal { get; set; }

        /// <summary>
        /// VrUltimoCosto is the only non-nullable cost: it reads 0 when unset, while CostoPromedio
        /// and SaldoCosto read null.
        /// </summary>
        public decimal VrUltimoCosto { get; set; }

        public Nullable<decimal> CostoPromedio { get; set; }

        public Nullable<decimal> SaldoCosto { get; set; }

        public Nullable<decimal> vrUltFlete { get; set; }

        public Nullable<decimal> PorcenIVA { get; set; }

        public string grupoID { get; set; }

        public string marcaID { get; set; }

        public bool Inactivo { get; set; }

        public string GrupoPadre { get; set; }

        public string Grupo { get; set; }

        public string Marca { get; set; }

        public string codigo2 { get; set; }

        public string ReferenciaProveedor { get; set; }

        public string lineaID { get; set; }

        public string Bodega { get; set; }

        public string CodigoDeBarras { get; set; }

        public Nullable<decimal> PrecioConIva { get; set; }

        public Nullable<decimal> PrecioSinIVA { get; set; }

        public Nullable<decimal> VrUtilidad { get; set; }

        public int empresaID { get; set; }

        public Nullable<decimal> pesoTotal { get; set; }

        public Nullable<decimal> pesoUnitario { get; set; }
    }
}
