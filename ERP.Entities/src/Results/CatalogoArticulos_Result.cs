/*
 * Holds one row per codigo and listprecio with descriptive names and amounts, as plain properties
 * with no logic.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CatalogoArticulos_Result
    {
        public string codigo { get; set; }
        public string detalle { get; set; }
        public string presentacion { get; set; }
        public string listprecio { get; set; }
        public decimal vrprecio { get; set; }
        public string lineaID { get; set; }
        public string nomlinea { get; set; }
        public string marcaID { get; set; }
        public string nommarca { get; set; }
        public string grupoID { get; set; }
        public string nomgrupo { get; set; }
        public string refprovee { get; set; }
        public decimal impoconsumo { get; set; }
        public decimal peso { get; set; }
        public string nomiva { get; set; }
        /// <summary>
        /// vrprecio, impoconsumo, peso and ultcosto are non-nullable and default to 0, while piva
        /// alone is nullable, so only piva can signal a missing value.
        /// </summary>
        public decimal ultcosto  { get; set; }
        public Nullable<decimal> piva { get; set; }
        public int empresaID { get; set; }
    }
}
