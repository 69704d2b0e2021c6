/*
 * Describes one item line of a purchase order on top of ItartBase: warehouse, price list,
 * quantity, unit price, subtotal and total, tax and discount, an optional catalog reference, a
 * nested article and free extra data. orden, Crear and articulo are flagged read-only only as
 * metadata, so callers can still set them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace ERP.Entities.Integration
{
    public class ItartOrdenCompra : ItartBase
    {
        [Required]
        [DefaultValue("0")]
        public string bodegaID { get; set; }
        [ReadOnly(true)]
        [DefaultValue(0)]
        public int areadatosID { get; set; }
        [ReadOnlyAttribute(true)]
        public string tarivaID { get; set; }
        [Required]
        public string listprecioID { get; set; }
        [DefaultValue(null)]
        public string? detalle { get; set; }
        [Required]
        public decimal cantidadpres { get; set; }
        [Required]
        public decimal vrprecio { get; set; }
        [DefaultValue(0)]
        public decimal vringresoredepunto { get; set; }
        [DefaultValue(null)]
        public string? Nit_TerceroPasivoPtos { get; set; }
        [Required]
        public decimal vrsubtotal { get; set; }
        [Required]
        public decimal vrtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrimpuesto { get; set; }
        [DefaultValue(0)]
        public decimal vrdescuento { get; set; }
        [ReadOnly(true)]
        public bool Crear { get; set; }
        [ReadOnly(true)]
        public int orden { set; get; }
        /// <summary>
        /// Starts null through its initializer; the null-forgiving operator changes only compiler
        /// warnings, not the runtime value.
        /// </summary>
        [DefaultValue(null)]
        public int? catalogoID { set; get; } = null!;
        [DefaultValue(null)]
        public string? NombreCatalogo { set; get; } = null!;

        [ReadOnly(true)]
        public Articulo? articulo { set; get; } = null!;
        [DefaultValue(null)]
        public string? datosextra { set; get; }

    }
}
