/*
 * Represents a reservation document with a number, an optional date and a collection of its rows.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A stock reservation document with its rows.
    /// </summary>
    public class Reservation : BaseEntity
    {
        private DateTime? _documentDate;
        private string _documentNumber;

        /// <summary>
        /// Creates the rows collection so a new reservation starts with an empty, non-null list.
        /// The public setter can still replace it.
        /// </summary>
        public Reservation()
        {
            ReservationRows = new ObservableCollection<ReservationRow>();
        }

        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public virtual ObservableCollection<ReservationRow> ReservationRows { get; set; }
    }
}
