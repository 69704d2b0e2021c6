/*
 * Holds one planned visit of a route: its time window, visit order, address, the salesperson and
 * customer with their names, and visit status fields.
 */
using System;

namespace ERP.Entities.Results.Sales.Route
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
        public string NomVendedor { get; set; }

        public bool VisitaRealizada { get; set; }
        public int TipoVisita { get; set; }
        public string DescripcionVisita { get; set; }
        /// <summary>
        /// Defaults to 5, and VisitaTodoElDia defaults to true, so a newly built instance carries
        /// these values until they are set.
        /// </summary>
        public int IndicadorVisualVisita { get;  set; } = 5; 
        public bool VisitaTodoElDia { get; set; } = true;
    }
}
