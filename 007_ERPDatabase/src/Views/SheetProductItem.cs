using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A sheet product: its code, length and width.
    /// </summary>
    public class SheetProductItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal AdministrativeStock { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public int ProductGroupId { get; set; }
        public int? QualityId { get; set; }
        public string ProductCode { get; set; }
        public int? SheetLength { get; set; }
        public int? SheetWidth { get; set; }
    }
}
