/*
 * Holds a price model, where each method code comes paired with its display name. The rounding
 * formula and factor are stored without any logic here.
 */
namespace ERP.Entities.Results.Sales.Prices
{
    public class ModeloPrecioResult
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public string metodocalc { get; set; }
        public string metodocalcnom { get; set; }
        public string tipocostobase { get; set; }
        public string tipocostobasenom { get; set; }
        public string formularedondeo { get; set; }
        public int factorredondeo { get; set; }
    }
}
