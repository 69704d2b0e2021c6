/*
 * Holds one inventory row per warehouse and article with quantity, average and balance cost, POS
 * and non-POS unit prices, last purchase cost, weight, location, and the names of line, group,
 * parent group, brand and data area.
 */
using System;

namespace ERP.Entities.Results
{
    public class SalinvX5V3_Result
    {
        /// <summary>
        /// campo1 and campo2 are free text slots; nothing here says what they carry.
        /// </summary>
        public string campo1 { get; set; }

        public string campo2 { get; set; }

        public string bodegaID { get; set; }

        public string articuloID { get; set; }

        public string NomArticulo { get; set; }

        public string nombod { get; set; }

        public Nullable<decimal> cantidad { get; set; }

        public string nomlinea { get; set; }

        public string nombrepres { get; set; }

        public Nullable<decimal> costoprom { get; set; }

        public Nullable<decimal> saldocosto { get; set; }

        public string grupoID { get; set; }

        public string marcaID { get; set; }

        public bool inactivo { get; set; }

        public string nomgrupo { get; set; }

        public string nommarca { get; set; }

        public string lineaID { get; set; }

        public string ubica { get; set; }

        public Nullable<decimal> VrPrecioUnitPOS { get; set; }

        public Nullable<decimal> VrPrecioUnitNoPOS { get; set; }

        public Nullable<int> comodin { get; set; }

        public string nomgrupopadre { get; set; }

        public string grupopadreID { get; set; }

        /// <summary>
        /// ordenar1 through ordenar3 are strings, so any sort on them follows text order, in which
        /// "10" comes before "9".
        /// </summary>
        public string ordenar1 { get; set; }

        public string ordenar2 { get; set; }

        public string ordenar3 { get; set; }

        public Nullable<int> areadatosID { get; set; }

        public string nomareadatos { get; set; }

        public Nullable<decimal> vrCostoUltCompra { get; set; }

        public Nullable<int> documentID { get; set; }

        public Nullable<decimal> pesoTotal { get; set; }
    }
}
