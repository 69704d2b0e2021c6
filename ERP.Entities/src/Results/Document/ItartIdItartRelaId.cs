/*
 * Pairs an itartID with an itartRelaID as two plain integers.
 */
namespace ERP.Entities.Results.Document
{
    public class ItartIdItartRelaId
    {
        public int itartID { get; set; }
        public int itartRelaID { get; set; }
    }
}
