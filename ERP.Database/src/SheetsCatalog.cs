/*
 * Holds one sheet price list for a customer: required ids for cost, currency, customer and two
 * measure units, a validity period, minimums and its rows. The constructor creates the list of
 * rows empty. Every scalar is written through SetProperty, and no member computes or checks
 * another, so the dates, minimums and units are stored as given.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A sheet price list of a customer, valid between two dates, with its rows.
    /// </summary>
    public class SheetsCatalog : BaseEntity
    {
        private int _costId;
        private int _currencyId;
        private int _customerId;
        private string _description;
        /// <summary>
        /// Both dates are non-nullable, so an unset one is DateTime.MinValue, and nothing here
        /// checks that EffectiveDate falls before ExpirationDate. Each row also keeps its own pair
        /// of dates, independent of these.
        /// </summary>
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        /// <summary>
        /// A plain int, unlike the nullable father id on SheetsCatalogRow, so a list with no father
        /// holds 0. There is no navigation property for it.
        /// </summary>
        private int _fatherSheetsCatalogId;
        private int _priceMeasureUnitId;
        private int _quantityMeasureUnitId;
        /// <summary>
        /// Both minimums are decimals that start at 0 and carry no unit of their own here.
        /// </summary>
        private decimal _minimumLinearMeters;
        private decimal _minimumLot;

        public SheetsCatalog()
        {
            SheetsCatalogRows = new ObservableCollection<SheetsCatalogRow>();
        }

        public int CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value); }
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public int FatherSheetsCatalogId
        {
            get { return _fatherSheetsCatalogId; }
            set { SetProperty(ref _fatherSheetsCatalogId, value); }
        }

        public int PriceMeasureUnitId
        {
            get { return _priceMeasureUnitId; }
            set { SetProperty(ref _priceMeasureUnitId, value); }
        }

        public int QuantityMeasureUnitId
        {
            get { return _quantityMeasureUnitId; }
            set { SetProperty(ref _quantityMeasureUnitId, value); }
        }

        public decimal MinimumLinearMeters
        {
            get { return _minimumLinearMeters; }
            set { SetProperty(ref _minimumLinearMeters, value); }
        }

        public decimal MinimumLot
        {
            get { return _minimumLot; }
            set { SetProperty(ref _minimumLot, value); }
        }

        /// <summary>
        /// CostId and CurrencyId have no navigation property, while the customer and the two
        /// measure units do. None of these references is kept in step with its id.
        /// </summary>
        public virtual Customer Customer { get; set; }
        public virtual ObservableCollection<SheetsCatalogRow> SheetsCatalogRows { get; set; }
        public virtual MeasureUnit PriceMeasureUnit { get; set; }
        public virtual MeasureUnit QuantityMeasureUnit { get; set; }
    }
}
