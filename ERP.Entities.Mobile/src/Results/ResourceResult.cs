/*
 * Pairs a Name and Url with an Available flag that defaults to false.
 */
namespace ERP.Entities.Mobile.Results
{
    public class ResourceResult
    {
        public bool Available { get; set; }

        public string Name { get; set; }
        public string Url { get; set; }
    }
}
