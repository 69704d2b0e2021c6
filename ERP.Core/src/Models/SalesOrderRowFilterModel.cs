/*
 * Holds the criteria for filtering sales order rows by product, customer and date range, and
 * exposes itself as its own IFilterModel. Each setter raises NotifyPropertyChanged so bound views
 * refresh.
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
    public class SalesOrderRowFilterModel : BaseFilterModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<SalesOrderRow, IGenericTable<ITableField>> FilterModel => this;

        #region constructors

        /// <summary>
        /// A null entity is replaced by a new SalesOrderRow. Each criterion is then set to null
        /// through its setter, which raises a notification for each one.
        /// </summary>
        public SalesOrderRowFilterModel(SalesOrderRow entity = null) : base(entity ?? new SalesOrderRow())
        {
            ProductId = null;
            StartDate = null;
            EndDate = null;
            CustomerId = null;
        }

        #endregion constructors


        #region fields       
        int? _productId;
        int? _customerId;

        #endregion fields

        #region part
        DateTime? _startDate;
        DateTime? _endDate;

        #endregion part

        #region parameters
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");            
            }
            }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current end becomes null, so the order of setting
                // matters. Example: to move a range of days 1–10 to days 21–30, setting StartDate
                // to 21 first stores null because 21 is after 10. Setting EndDate to 30 first and
                // then StartDate to 21 keeps both values.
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
                // An end earlier than the current start is stored as null, and the start is left
                // as it is.
                if ((value >= StartDate  || StartDate == null))
                 _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged("EndDate");
            }

        }
        #endregion parameters
    }
}
