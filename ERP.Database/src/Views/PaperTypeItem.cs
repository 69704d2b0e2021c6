using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A paper type in the list, with its colour and product ranges.
    /// </summary>
    public class PaperTypeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Description { get; set; }
        public int Grammage { get; set; }
        public int ActualGrammage { get; set; }
        public int? ColorId { get; set; }
        public virtual ObservableCollection<PaperTypeProductRangeItem> PaperTypeProductRangeItems { get; set; }
        public decimal Sct { get; set; }
        public string TranslatedColor { get; set; }
    }
}
