/*
 * Holds the criteria for filtering reservation rows: document number, product, a closed-only flag
 * and a date range. The instance exposes itself as its own IFilterModel. Setters raise
 * NotifyPropertyChanged by name, and the date setters drop a value that would put the start after
 * the end.
 */
using System;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.Models
{
    public class ReservationRowFilterModel : BaseFilterModel<ReservationRow, IGenericTable<ITableField>>
    {
        #region constructors

        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<ReservationRow, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// A null entity is replaced by a new ReservationRow, and then ClearProperties sets the
        /// starting criteria.
        /// </summary>
        public ReservationRowFilterModel(ReservationRow entity = null) : base(entity ?? new ReservationRow())
        {
            ClearProperties();
        }

        #endregion constructors


        #region fields

        string _documentNumber;
        int? _productId;

        #endregion fields

        #region part

        bool? _closedOnly;
        DateTime? _startDate;
        DateTime? _endDate;

        #endregion part

        #region properties
        public string DocumentNumber
        {
            get { return _documentNumber; }
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged("DocumentNumber");
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public bool? ClosedOnly
        {
            get { return _closedOnly; }
            set
            {
                _closedOnly = value;
                NotifyPropertyChanged("ClosedOnly");
            }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current end is stored as null. Example: with EndDate on
                // the 5th, setting StartDate to the 8th leaves StartDate null, while setting it to
                // the 2nd keeps it.
                if ((value <= EndDate || EndDate == null))
                    _startDate = value;
                else
                    _startDate = null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // An end earlier than the current start is stored as null, and the start is kept.
                if ((value >= StartDate || StartDate == null))
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Resets the criteria to their empty values: DocumentNumber becomes an empty string rather
        /// than null, and ProductId is not touched, so it keeps its current value. StartDate is
        /// cleared before EndDate, and both end up null whatever they held before.
        /// </summary>
        public void ClearProperties()
        {
            DocumentNumber = "";            
            StartDate = null;
            EndDate = null;
            ClosedOnly = null;
        }

        #endregion methods
    }
}
