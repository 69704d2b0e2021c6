using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Reservation : BaseEntity
    {
        private DateTime? _documentDate;
        private string _documentNumber;

        public Reservation()
        {
            ReservationRows = new ObservableCollection<ReservationRow>();
        }

        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value, nameof(DocumentDate)); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value, nameof(DocumentNumber)); }
        }

        public virtual ObservableCollection<ReservationRow> ReservationRows { get; set; }
    }
}
