using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A paper type in the list, with its colour and product ranges.
    /// </summary>
    public class PaperTypeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? ColorId { get; set; }
        public string PaperTypeProductRangeItems { get; set; }
    }
}
