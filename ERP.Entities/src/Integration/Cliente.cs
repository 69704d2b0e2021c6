/*
 * Holds a customer record exchanged through the integration layer: an id, names and surnames, city
 * and address, contact data, and commercial fields such as listprecioID, plazo, cupo and
 * cuponfactura. The Required and DefaultValue attributes only describe the data to validators and
 * serializers. The class has no constructor or initialisers, so unset strings start null and
 * numbers start at 0.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class Cliente
    {
        [Required]
        public string id { get; set; }
        [DefaultValue(null)]
        public int idexterno { get; set; }
        [DefaultValue(null)]
        public string? identificacion { get; set; }
        [Required]
        public string nombre1 { get; set; }
        [DefaultValue(null)]
        public string? nombre2 { get; set; }
        [Required]
        public string apellido1 { get; set; }
        [DefaultValue(null)]
        public string? apellidos2 { get; set; }
        [Required]
        public string ciudadID { get; set; }
        [Required]
        public string direccion { get; set; }
        [DefaultValue(null)]
        public string? direccion2 { get; set; }
        /// <summary>
        /// ReadOnly only tags this property for tooling; its setter is still public and code can
        /// assign it.
        /// </summary>
        [DefaultValue(null), ReadOnlyAttribute(true)]
        public long direccionID { get; set; }
        [DefaultValue(null)]
        public string? telefonos { get; set; }
        [DefaultValue(null)]
        public string? email { get; set; }
        [DefaultValue(null)]
        public string? datosextra { get; set; }
        [DefaultValue("C")]
        public string claseid { get; set; }
        [Required]
        [DefaultValue("0")]
        public string listprecioID { get; set; }
        [DefaultValue(30)]
        public int plazo { set; get; }
        [DefaultValue(0)]
        public decimal cupo { get; set; }

        [DefaultValue(0)]
        public int cuponfactura { get; set; }

    }
}
