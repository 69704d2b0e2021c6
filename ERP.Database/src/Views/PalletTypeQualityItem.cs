using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A pallet type quality's code and description.
    /// </summary>
    public class PalletTypeQualityItem : BaseViewItem
    {
        public override int Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }
    }
}
