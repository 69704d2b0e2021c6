using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A quality control field of a pallet: entity, name, description and value.
    /// </summary>
    public class PalletQualityControlAdditionalFieldItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string AdditionalFieldEntityName { get; set; }
        public string Name { get; set; }
        public int PalletId { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
