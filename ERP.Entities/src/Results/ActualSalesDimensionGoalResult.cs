/*
 * Carries one row of actual sales figures, broken down by seller, representative, brand, group and
 * article, with net sales, orders, collections, quantity, weight, profit, discount and the date
 * range they cover. It has no behavior: every member is an auto-property, and the decimal and
 * DateTime members are non-nullable, so an unset value reads as 0 or DateTime.MinValue.
 */
using System;
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
   public class ActualSalesDimensionGoalResult
    {

        public string VendedorID { get; set; }
        public string NombreVendedor { get; set; }

        public string RepresentaVendedorID { get; set; }

        public string NomRepresentaVendedor { get; set; }

        public string MarcaID { get; set; }

        public string NombreMarca { get; set; }

        public string GrupoID { get; set; }

        public string NombreGrupo { get; set; }

        public string ArticuloID { get; set; }

        public string NombreArticulo { get; set; }

        public decimal TotalVentaValoresNeta { get; set; }

        public decimal TotalPedidoValoresNeto { get; set; }

        public decimal TotalRecaudo { get; set; }
        public decimal TotalCantidad { get; set; }
        public decimal TotalPesoKg { get; set; }
        public decimal ValorUtilidad { get; set; }

        public decimal ValorDescuento { get; set; }
        /// <summary>
        /// The percentages are stored as given; nothing here derives them from ValorUtilidad or the
        /// totals.
        /// </summary>
        public decimal PUtilidad { get; set; }
        public decimal PRentabilidad { get; set; }

        public DateTime Fdesde { get; set; }

        public DateTime FHasta { get; set; }




    }
}
