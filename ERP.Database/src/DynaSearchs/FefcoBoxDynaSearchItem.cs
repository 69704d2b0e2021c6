/*
 * Holds one FefcoBox search row for DYNASEARCH_FefcoBoxes. The Base64 value is kept as a string
 * and is not decoded by this class.
 */
namespace ERP.Database.DynaSearchs
{
    public class FefcoBoxDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Description { get; set; }
        public string FormatChangeOption { get; set; }
        public string Base64 { get; set; }
    }
}
