using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class QuoteItem : BaseViewItem
    {
        public QuoteItem()
        {
            QuoteRowItems = new ObservableCollection<QuoteRowItem>();
        }

        public override int Id { get; set; }
        public int CustomerId { get; set; }
        public DateTime DocumentDate { get; set; }
        public virtual ObservableCollection<QuoteRowItem> QuoteRowItems { get; set; }
        public int SeriesId { get; set; }
        public string DocumentNumber { get; set; }
    }
}
