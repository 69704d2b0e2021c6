
/*
 * Holds one grouped profitability row: the grouping value, total value, total cost and
 * profitability figure.
 */
namespace ERP.Entities.Results.Sales
{
    public class RentabilidadResuResult
    {
        public string campodimension { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrcostototal { get; set; }
        public decimal rentabilidad { get; set; }
    }
}
