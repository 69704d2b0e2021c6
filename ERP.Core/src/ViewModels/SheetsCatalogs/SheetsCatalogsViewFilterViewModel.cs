/*
 * Provides the filter model for the sheets catalog list: a lazily built set of filterable fields
 * and a lazily built advanced-filter control. Each field is a LINQ expression over
 * SheetsCatalogItem that reads this instance's MixedFilterString, CustomerId, date, QualityId and
 * FluteDefinitionId properties, so it uses their values at the time it is evaluated. The property
 * setters store a value and raise change notifications. CleanUpProperties resets them all to null
 * after the base reset. The filter callback is handed to the base class unchanged.
 */
using ERP.Core.UserControls.SheetsCatalogsView;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
    public class SheetsCatalogsViewFilterViewModel : BaseViewFilterViewModel<SheetsCatalogItem>
    {
        #region Fields

        /// <summary>
        /// Built on the first read of FilterableFields and reused afterwards, so these expressions
        /// are created once per instance.
        /// </summary>
        private List<FilterableViewField<SheetsCatalogItem>> _filterableFields;
        private UserControl _advancedFilter;

        /// <summary>
        /// Each nullable criterion below means "no restriction" when null, because the matching
        /// field expression then evaluates to true for every item.
        /// </summary>
        private int? _customerId;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private int? _qualityId;
        private int? _fluteDefinitionId;

        #endregion

        #region Properties

        public override List<FilterableViewField<SheetsCatalogItem>> FilterableFields
        {
            get
            {
                // The expressions capture `this`, not copies of the values. Building them once is
                // therefore enough, since later property changes still apply.
                if (_filterableFields == null)
                {
                    // Fields backed by the advanced-filter properties pass true as the fourth
                    // argument. The two active/expired fields share the key "ActiveOrExpired", and
                    // the two renewal fields share "HasRenewal". DbFunctions.TruncateTime drops
                    // the time part, so those date comparisons are made by calendar day inside the
                    // Entity Framework query.
                    _filterableFields = new List<FilterableViewField<SheetsCatalogItem>>
                        {
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalogItem =>  SheetsCatalogItem.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true),
                            new FilterableViewField<SheetsCatalogItem>(sheetsCatalog => sheetsCatalog.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label")),
                            new FilterableViewField<SheetsCatalogItem>(sheetsCatalog => sheetsCatalog.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => ((SheetsCatalog.CustomerId == CustomerId && CustomerId != null) || CustomerId == null), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text"), false, true),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => (DbFunctions.TruncateTime(SheetsCatalog.EffectiveDate) >= EffectiveDate && EffectiveDate!=null) || EffectiveDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label"), false, true),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => (DbFunctions.TruncateTime(SheetsCatalog.ExpirationDate) <= ExpirationDate && ExpirationDate!=null) || ExpirationDate == null, App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"), false, true),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => DbFunctions.TruncateTime(SheetsCatalog.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now) && DbFunctions.TruncateTime(SheetsCatalog.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now), App.Resources.GetByKey("Entities.SalesCatalog.Properties.ShowActives.Label"), true, false, "ActiveOrExpired"),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => SheetsCatalog.ExpirationDate < DateTime.Today, App.Resources.GetByKey("Entities.QualityCatalog.Properties.ShowExpired.Label"), false, false, "ActiveOrExpired"),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => SheetsCatalog.HasRenewal, App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.ShowWithRenewal.Label"), false, false, "HasRenewal"),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => !SheetsCatalog.HasRenewal, App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.ShowWithoutRenewal.Label"), false, false, "HasRenewal"),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => SheetsCatalog.SheetsCatalogRowItems.Any(y=>y.FluteDefinitionId == FluteDefinitionId) || FluteDefinitionId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.FluteDefinitions.Text"), false, true),
                            new FilterableViewField<SheetsCatalogItem>(SheetsCatalog => (SheetsCatalog.SheetsCatalogRowItems.Any(y=>y.QualityId == QualityId) && QualityId != null) || QualityId == null, App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"), false, true),
                        };
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// Reference to the advanced filter of the view.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                // The control receives this instance, so the advanced filter and the list filter
                // share the same criteria properties.
                if (_advancedFilter == null)
                    _advancedFilter = new SheetsCatalogsViewAdvancedFilter(this);

                return _advancedFilter;
            }
        }

        /// <summary>
        /// Filterable Customer
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Filterable Effective Date
        /// </summary>
        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                // Keeps EffectiveDate no later than ExpirationDate. For example, if ExpirationDate
                // is the 10th, setting the 12th stores null instead. Any value is accepted while
                // ExpirationDate is null. A null value always stores null.
                _effectiveDate = value <= ExpirationDate || ExpirationDate == null ? value : null;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Filterable Expiration Date
        /// </summary>
        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                // Mirrors the EffectiveDate rule. For example, if EffectiveDate is the 10th,
                // setting the 8th stores null. Because each setter checks the other date, the
                // order in which the two dates are entered matters: the second date entered is
                // dropped if it contradicts the first.
                _expirationDate = value >= EffectiveDate || EffectiveDate == null ? value : null;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Filterable Quality
        /// </summary>
        public int? QualityId
        {
            get => _qualityId;
            set
            {
                _qualityId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Filterable FluteDefinition
        /// </summary>
        public int? FluteDefinitionId
        {
            get => _fluteDefinitionId;
            set
            {
                _fluteDefinitionId = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The filter delegate is passed straight to the base constructor.
        /// </summary>
        public SheetsCatalogsViewFilterViewModel(Func<Task> filter) : base(filter) { }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is set up here, because both FilterableFields and AdvancedFilter build
        /// themselves on first access.
        /// </summary>
        public override void InitializeViewModel() { }

        /// <summary>
        /// The base properties are reset first, and then each criterion is cleared through its
        /// setter so that change notifications fire. EffectiveDate is cleared before
        /// ExpirationDate. When ExpirationDate is then set to null, EffectiveDate is already null,
        /// so the setter's check accepts the null.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
            CustomerId = null;
            EffectiveDate = null;
            ExpirationDate = null;
            QualityId = null;
            FluteDefinitionId = null;
        }

        #endregion
    }
}
