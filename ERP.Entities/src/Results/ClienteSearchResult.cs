/*
 * Holds one client search hit: its identifier plus its full and trade names.
 */
namespace ERP.Entities.Results
{
    public class ClienteSearchResult
    {
        public string id { get; set; }
        public string nombrecompleto { get; set; }
        public string nombrecomercial { get; set; }

    }
}
