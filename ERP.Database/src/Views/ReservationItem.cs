using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A reservation in the list: its document and its rows.
    /// </summary>
    public class ReservationItem : BaseViewItem
    {
        public ReservationItem()
        {
            ReservationRowItems = new ObservableCollection<ReservationRowItem>();
        }

        public override int Id { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public virtual ObservableCollection<ReservationRowItem> ReservationRowItems { get; set; }
    }
}
