/*
 * Holds one product range row of a paper type: its code, three descriptions and a virtual
 * reference to a PaperTypeItem.
 */
using System;

namespace ERP.Database.Views
{
    public class PaperTypeProductRangeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public virtual PaperTypeItem PaperTypeItem { get; set; }
        public string Code { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
    }
}
