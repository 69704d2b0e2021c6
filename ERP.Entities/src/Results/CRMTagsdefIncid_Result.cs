/*
 * Holds three nullable members (two strings and an int) with no logic; IDE1006 is silenced for the
 * lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CRMTagsdefIncid_Result
    {
        public string? tagdefID { get; set; }
        public string? nombre { get; set; }
        public int? n { get; set; }
    }
}
#pragma warning restore IDE1006
