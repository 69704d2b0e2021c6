
/*
 * Holds a salesperson's id and full name, with repvendID and its name nomrepvend.
 */
namespace ERP.Entities.Results.Sales
{
    public class VendedorResult
    {
        public string id { get; set; }
        public string nombrecompleto { get; set; }
        public string repvendID { get; set; }
        public string nomrepvend { get; set; }
    }
}
