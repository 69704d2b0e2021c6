/*
 * Links one codbarra string to an articuloID under its own id.
 */
namespace ERP.Entities.Mobile.Results
{
    public class FindArticuloByCodbar_Result
    {
        public string id { get; set; }
        public string codbarra { get; set; }
        public string articuloID { get; set; }
    }
}
