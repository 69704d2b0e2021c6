/*
 * Describes one item line of a sales order on top of ItartBase, with the same fields as the
 * purchase-order line except detalle and orden. Those fields are warehouse, price list, quantity,
 * price, subtotal and total, tax, discount, an optional catalog and an article.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace ERP.Entities.Integration
{
    public class ItartPedidoVenta : ItartBase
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
        [Required]
        public decimal cantidadpres { get; set; }
        [Required]
        public decimal vrprecio { get; set; }
        [DefaultValue(0)]
        public decimal vringresoredepunto { get; set; }
        [DefaultValue(null)]
        public string? Nit_TerceroPasivoPtos { get; set; }
        [Required]
        public decimal vrsubtotal { set; get; }
        [Required]
        public decimal vrtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrimpuesto { get; set; }
        [DefaultValue(0)]
        public decimal vrdescuento { get; set; }
        [ReadOnly(true)]
        public bool Crear { get; set; }
        [DefaultValue(null)]
        public int? catalogoID { set; get; } = null!;
        [DefaultValue(null)]
        public string? NombreCatalogo { set; get; } = null!;

        /// <summary>
        /// Starts null through its initializer; ReadOnly only tags it for tooling, so the setter
        /// stays public.
        /// </summary>
        [ReadOnly(true)]
        public Articulo? articulo { set; get; } = null!;
        [DefaultValue(null)]
        public string? datosextra { get; set; }

    }
}
