/*
 * Holds a route's id and name with its salesperson's id and name.
 */
namespace ERP.Entities.Results.Sales.Route
{
    public class RutaVenResult
    {
        public int id { get; set; }

        public string nombre { get; set; }

        public string nomvende { get; set; }

        public string vendedorID { get; set; }
    }
}
