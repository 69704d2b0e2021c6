/*
 * Holds one scheduled visit entry with dates, order, client, seller and route names, and visit
 * status fields.
 */
using System;

namespace ERP.Entities.Mobile.Results
{
    public class RutaVenProgramaResult
    {
        public int Id { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public int OrdenVisita { get; set; }
        public string UbicacionDireccion { get; set; }
        public string VendedorID { get; set; }
        public string ClienteID { get; set; }
        public string NomCliente { get; set; }
        public string NomRuta { get; set; }
        public string NomVendedor{ get; set; }
        public bool VisitaRealizada { get; set; }
        public int TipoVisita { get; set; }
        /// <summary>
        /// A new instance starts with this at 5 and VisitaTodoElDia true, and keeps those values
        /// unless something assigns others.
        /// </summary>
        public int IndicadorVisualVisita { get; set; } = 5;
        public bool VisitaTodoElDia { get; set; } = true;
        public string DescripcionVisita { get; set; }
    }
}
