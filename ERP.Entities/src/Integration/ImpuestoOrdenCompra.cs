/*
 * Carries one tax line of a purchase order: the tax code, its amount on goods and its amount on
 * shipping. id and documentID are flagged read-only.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class ImpuestoOrdenCompra
    {
        [ReadOnlyAttribute(true)]
        public object id { get; set; }
        [ReadOnlyAttribute(true)]
        public int? documentID { get; set; }
        [Required]
        public string impuestoID { get; set; }
        [Required]
        public decimal vrimpuesto { get; set; }
        public decimal vrimpuestoenvio { get; set; }
    }
}
