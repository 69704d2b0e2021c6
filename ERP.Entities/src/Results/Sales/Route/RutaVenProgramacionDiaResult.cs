/*
 * Carries one scheduled day of a route visit. It links the schedule, route detail and route ids
 * with salesperson and customer details, the visit window and order, and a coordinates string.
 * Newtonsoft.Json attributes map each property to a camel-cased JSON name, so renaming a C#
 * property leaves its JSON key unchanged, while editing an attribute string changes the key.
 */
using Newtonsoft.Json;
using System;

namespace ERP.Entities.Results.Sales.Route
{
    public class RutaVenProgramacionDiaResult
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("rutavenprogramacionID")]
        public int RutaVenProgramacionID { get; set; }

        /// <summary>
        /// Serialized as rutavendetID, with a lower-case start like the other id keys rather than
        /// the property's own casing.
        /// </summary>
        [JsonProperty("rutavendetID")]
        public int RutavendetID { get; set; }

        [JsonProperty("rutavenID")]
        public int RutavenID { get; set; }

        [JsonProperty("nomRuta")]
        public string NomRuta { get; set; }

        [JsonProperty("vendedorID")]
        public string VendedorID { get; set; }

        [JsonProperty("nomVendedor")]
        public string NomVendedor { get; set; }

        [JsonProperty("clienteID")]
        public string ClienteID { get; set; }

        [JsonProperty("nomCliente")]
        public string NomCliente { get; set; }

        [JsonProperty("direccion")]
        public string Direccion { get; set; }

        [JsonProperty("telefono")]
        public string Telefono { get; set; }

        [JsonProperty("ubicacionDireccion")]
        public string UbicacionDireccion { get; set; }

        [JsonProperty("fechaInicio")]
        public DateTime FechaInicio { get; set; }

        [JsonProperty("fechaFin")]
        public DateTime FechaFin { get; set; }

        [JsonProperty("ordenVisita")]
        public int OrdenVisita { get; set; }

        /// <summary>
        /// Coordinates are kept as one unparsed string.
        /// </summary>
        [JsonProperty("geocoordenadas")]
        public string Geocoordenadas { get; set; }
    }
}
