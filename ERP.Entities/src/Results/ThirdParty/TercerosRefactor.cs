
/*
 * Pairs a string id with a string codigo value.
 */
namespace ERP.Entities.Results.ThirdParty
{
    public  class TercerosRefactor
    {
        public string id { get; set; }
        public string codigo { get; set; }
    }
}
