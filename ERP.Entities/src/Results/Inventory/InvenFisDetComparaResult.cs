/*
 * Holds an article's presentacion, its integer factorpres, and three decimals cantpres1, cantpres2
 * and cantpresdif.
 */
namespace ERP.Entities.Results.Inventory
{
    public class InvenFisDetComparaResult
    {
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }  
        public int factorpres { get; set; }  
        public decimal cantpres1 { get; set; }  
        public decimal cantpres2 { get; set; }  
        public decimal cantpresdif { get; set; }  
    }
}
