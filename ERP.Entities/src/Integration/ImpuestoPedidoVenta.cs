/*
 * Carries one tax line of a sales order: tax code, amount on goods and amount on shipping, with no
 * read-only flags on id or documentID.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class ImpuestoPedidoVenta
    {
        public object id { get; set; }
        public int? documentID { get; set; }
        [Required]
        public string impuestoID { get; set; }
        [Required]
        public decimal vrimpuesto { get; set; }
        public decimal vrimpuestoenvio { get; set; }
    }
}
