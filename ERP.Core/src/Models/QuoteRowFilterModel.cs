/*
 * Filter model for quote rows that holds an optional start and end date. The setters keep the
 * start no later than the end by storing null for any value that would break that order. Each
 * setter raises a change notification either way.
 */
using ERP.Database;
using ERP.Domain;
using System;

namespace ERP.Core.Models {

    public class QuoteRowFilterModel : BaseFilterModel<QuoteRow, IGenericTable<ITableField>> {

        #region Members

        private DateTime? _startDate;

        #endregion

        #region Properties

        public DateTime? StartDate {
            get { return _startDate; }
            set {
                // Example: with EndDate at 10 March, setting StartDate to 12 March stores null. To
                // move the range later, raise EndDate first.
                _startDate = EndDate == null || value != null && value <= EndDate ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate {
            get { return _endDate; }
            set {
                // A null value is always stored here, because value != null fails and StartDate ==
                // null decides the result.
                _endDate = StartDate == null || value != null && value >= StartDate ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        #endregion

        public QuoteRowFilterModel(QuoteRow entity = null) : base(entity ?? new QuoteRow()) {
            StartDate = null;
            EndDate = null;
        }

    }

}
