using System;

namespace ERP.Database.Views
{
    public class PaperTypeProductRangeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public virtual PaperTypeItem PaperTypeItem { get; set; }
    }
}
