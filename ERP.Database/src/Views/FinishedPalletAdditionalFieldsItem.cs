using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// An additional field of a finished pallet: entity, name, description and value.
    /// </summary>
    public class FinishedPalletAdditionalFieldsItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string AdditionalFieldEntityName { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int PalletId { get; set; }
        public string Value { get; set; }
    }
}
