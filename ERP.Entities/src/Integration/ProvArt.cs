/*
 * Links an article to a supplier with a cost, an optional freight cost and rate, a supplier
 * reference and a validity window from fechadesde to fechahasta.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace ERP.Entities.Integration
{
    public class ProvArt
    {
        [ReadOnly(true)]
        public int id { get; set; }
        [Required]
        public string articuloID { get; set; }
        [Required]
        public string proveedorID { get; set; }
        [DefaultValue(null)]
        public string?ciudadID { get; set; }
        [DefaultValue(null)]
        public string? tarivafleteID { get; set; }
        [DefaultValue(0)]
        public decimal vrcostoflete { get; set; }
        [Required]
        public decimal vrcosto { get; set; }
        [DefaultValue(null)]
        public string? refprovee { get; set; }
        public DateTime fechadesde { get; set; }
        public DateTime fechahasta { get; set; }
        /// <summary>
        /// The true default is metadata only; with no initializer, a new instance still has activo
        /// set to false.
        /// </summary>
        [DefaultValue(true)]
        public bool activo { get; set; }
    }
}
