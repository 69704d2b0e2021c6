using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A FEFCO box style in the list: code, description, external code and drawing.
    /// </summary>
    public class FefcoBoxItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string Base64 { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string ExternalCode { get; set; }
        public string Flap { get; set; }
        public string FormatChangeOption { get; set; }
    }
}
