using System;

namespace ERP.Database.Views
{
    public class PalletTypeQualityItem : BaseViewItem
    {
        public override int Id { get; set; }
    }
}
