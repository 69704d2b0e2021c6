using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class FefcoBoxItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string Base64 { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string ExternalCode { get; set; }
    }
}
