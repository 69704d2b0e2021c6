
/*
 * Holds a third party's id, parent id and full name.
 */
namespace ERP.Entities.Results.ThirdParty
{
    public class TerceroResult
    {
        public string id { get; set; }
        public string idpadre { get; set; }
        public string nombrecompleto { get; set; }
    }
}
