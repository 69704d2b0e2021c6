/*
 * Pairs an integer id with a name, as a simple lookup entry.
 */
namespace ERP.Entities.Results.Sales.Route
{
    public class DiaSemanaResult
    {
        public int id { get; set; }
        public string nombre { get; set; }
    }
}
