using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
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
