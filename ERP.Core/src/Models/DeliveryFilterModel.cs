/*
 * Holds the criteria for filtering deliveries: product, delivery mode, customer, a date range, and
 * an address chain of country, region, province and city. The instance exposes itself as its own
 * IFilterModel. Every setter raises NotifyPropertyChanged with the property's name, even when the
 * value is unchanged or rejected, so bound views re-read it. The date setters keep the range
 * ordered by clearing the side being set when it would cross the other bound.
 */
using System;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces.Models;
using FluentValidation;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.Models
{
    public class DeliveryFilterModel : BaseFilterModel<Delivery, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The filter as the delivery list's filter model.
        /// </summary>
        public IFilterModel<Delivery, IGenericTable<ITableField>> FilterModel => this;

        #region constructors

        /// <summary>
        /// A null entity is replaced by a new Delivery before it reaches the base constructor. Each
        /// criterion is then set to null through its setter, so a change notification is raised for
        /// each one.
        /// </summary>
        public DeliveryFilterModel(Delivery entity = null) : base(entity ?? new Delivery())
        {
            DeliveryModeId = null;
            ProductId = null;
            StartDate = null;
            EndDate = null;
            CustomerId = null;
            CountryId = null;
            RegionId = null;
            ProvinceId = null;
            CityId = null;
        }

        #endregion constructors


        #region fields

        int? _productId ;
        int? _deliveryModeId ;
        int? _customerId;
        int? _countryId;
        int? _regionId;
        int? _provinceId;
        int? _cityId;
        #endregion fields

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

        public int? DeliveryModeId
        {
            get { return _deliveryModeId; }
            set
            {
                _deliveryModeId = value;
                NotifyPropertyChanged("DeliveryModeId");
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

        #endregion parameters


        #region part
        DateTime? _startDate;
        DateTime? _endDate;

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start after the current end is not stored; the start becomes null instead. A
                // null value also lands in the else branch, because comparing with null gives
                // false, and is still stored as null. Example: with EndDate on the 10th, setting
                // StartDate to the 15th leaves StartDate null.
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
                // This mirrors StartDate: an end earlier than the current start is replaced by
                // null, and the start keeps its value.
                if ((value >= StartDate || StartDate == null))
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }
        #endregion part

        #region adress
        public int? CountryId { get => _countryId; set { _countryId = value;
                NotifyPropertyChanged("CountryId");
            } }
        public int? RegionId { get => _regionId; set { _regionId = value;
                NotifyPropertyChanged("RegionId");
            } }
        public int? ProvinceId { get => _provinceId; set { _provinceId = value;
                NotifyPropertyChanged("ProvinceId");
            } }
        public int? CityId { get => _cityId; set { _cityId = value;
                NotifyPropertyChanged("CityId");
            } }
        #endregion adress
    }
}
