/*
 * Holds one row of date, document, item, quantity, price and discount values as get/set
 * auto-properties, with no logic. No percentage or total is derived here; each decimal? is stored
 * exactly as supplied. IDE1006 is silenced for the lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class DescuentosDetallados_Result
    {
        /// <summary>
        /// The identifier Año uses a non-ASCII letter, which C# allows; code that reads it by name
        /// must use the same character.
        /// </summary>
        public int? Año { get; set; }
        public string? Mes { get; set; }
        public DateTime? Fecha { get; set; }
        public string? Tipo { get; set; }
        public string? Numero { get; set; }
        public string? Cliente { get; set; }
        public string? articuloID { get; set; }
        public string? Detalle { get; set; }
        public decimal? pdto0 { get; set; }
        public decimal? maxdto { get; set; }
        /// <summary>
        /// Cantidad, the prices and the discount amounts are separate decimal? values, and this
        /// class never multiplies or sums them.
        /// </summary>
        public decimal? Cantidad { get; set; }
        public decimal? PrecioSugerido { get; set; }
        public decimal? VrVentaTotal { get; set; }
        public decimal? VrDtoUnitario { get; set; }
        public decimal? VrDtoTotal { get; set; }
        public decimal? PorcenDtoTotal { get; set; }
        public decimal? PordenDto1 { get; set; }
        public decimal? PorcenDto2 { get; set; }
        public decimal? PordenDto3 { get; set; }
        public string? Linea { get; set; }
        public string? GrupoPadre { get; set; }
        public string? Grupo { get; set; }
        public string? Zona { get; set; }
        public string? Marca { get; set; }
        public int? empresaID { get; set; }
        /// <summary>
        /// clienteID is the only non-nullable member here, and it has no initializer, so it reads
        /// null until set.
        /// </summary>
        public string clienteID { get; set; }
    }
}
#pragma warning restore IDE1006
