/*
 * Carries a single sheet name, Hoja, as one result row.
 */
namespace ERP.Entities.Results.Integration
{
    public class HojasLibroResult
    {
        public string Hoja { get; set; }
    }
}
