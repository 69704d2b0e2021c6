/*
 * Represents a reservation as a view item and derives its load progress from its rows.
 * TheoricQuantity sums each row's main quantity, TotalQuantity sums the quantities of every pallet
 * under every row, and LoadPercentage compares the two. Section then uses due date and progress to
 * group the reservation under "Active" or under its date. These values are computed again from
 * ReservationRowItems on each read, so they follow any change to the rows or pallets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Database.Views
{
    public class WMS_ReservationItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set { _id = value; } }
        private string _documentNumber;
        public string DocumentNumber { get => _documentNumber; set { _documentNumber = value; } }
        private DateTime _documentDate;
        public DateTime DocumentDate { get => _documentDate; set { _documentDate = value; } }

        public bool IsDueToday => DocumentDate.Date == DateTime.Today;

        public decimal TheoricQuantity => ReservationRowItems.Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();

        public decimal TotalQuantity => ReservationRowItems
            .SelectMany(x => x.ReservationRowPalletItems).Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

        public decimal LoadPercentage
        {
            get
            {
                // Without rows, or when the main quantities sum to zero, this returns 0 and so
                // avoids a division by zero.
                if (TheoricQuantity > 0)
                {
                    var percentage = (TotalQuantity * 100) / TheoricQuantity;
                    // For example, 50 loaded against 200 expected gives 25, and 250 against 200
                    // gives 125, which is capped to 100.
                    return percentage > 100 ? 100 : percentage;
                }
                else return 0;
            }
        }

        public string Section
        {
            get
            {
                // A reservation dated today counts as active even before any loading, and any
                // loaded quantity makes a reservation from another day active too; otherwise it is
                // grouped by its document date.
                if (IsDueToday || LoadPercentage > 0) return "Active";
                else return $"{DocumentDate:dd/MM/yyyy}";
            }
        }


        public WMS_ReservationItem()
        {
            ReservationRowItems = new ObservableCollection<WMS_ReservationRowItem>();
        }
        public virtual ObservableCollection<WMS_ReservationRowItem> ReservationRowItems { get; set; }
    }
}
