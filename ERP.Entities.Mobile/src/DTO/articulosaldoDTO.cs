/*
 * Maps one balance row to and from JSON with Newtonsoft.Json; each JsonProperty attribute fixes
 * the camel-case key the C# property is read from and written to.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
namespace ERP.Entities.Mobile.DTO
{
    public class articulosaldoDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("articuloID")]
        public string ArticuloID { get; set; }
        [JsonProperty("bodegaID")]
        public string BodegaID { get; set; }
        [JsonProperty("cantidad")]
        public decimal Cantidad { get; set; }
    }
}
