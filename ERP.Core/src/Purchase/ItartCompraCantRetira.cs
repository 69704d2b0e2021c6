/*
 * Plain data holder with no logic: an item id and name, a decimal quantity, a document state, and
 * a list of related entries, each with its own selection flag, id and state.
 */
using ERP.Constants;
using System.Collections.Generic;

namespace ERP.Core.Purchase
{
    public class ItartCompraCantRetira
    {
        public int Id { get; set; }
        public string ArticuloID { get; set; }
        public string Nomarticulo { get; set; }
        public decimal Cantidadretira { get; set; }
        public EstadoDocumento Estado { get; set; }
        /// <summary>
        /// Has no initializer, so this stays null until a caller assigns a list.
        /// </summary>
        public List<ItartPedidoVentaRelacionado> ItartPedidoRelasARetirar { get; set; }

        public class ItartPedidoVentaRelacionado
        {
            public bool Seleccionado { get; set; }
            public int Id { get; set; }
            public EstadoDocumento Estado { get; set; }

        }
    }
}
