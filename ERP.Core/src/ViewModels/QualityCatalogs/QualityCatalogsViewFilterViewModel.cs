/*
 * Provides the filter definitions and the advanced filter control for a list of quality catalog
 * items. The base class gets a callback that runs the filter. This class adds predicates over
 * QualityCatalogItem that read the mixed filter text and the customer, supplier and date
 * properties on the instance, so changing those properties changes what the next filter run
 * matches. The date setters keep the effective date no later than the expiration date, and cleanup
 * clears each extra criterion.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.QualityCatalogs;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    public class QualityCatalogsViewFilterViewModel : BaseViewFilterViewModel<QualityCatalogItem>
    {
        private List<FilterableViewField<QualityCatalogItem>> _filterableFields;

        private UserControl _advancedFilter;

        private DateTime? _effectiveDate;

        private DateTime? _expirationDate;

        private int? _customerId;

        private int? _supplierId;

        public override List<FilterableViewField<QualityCatalogItem>> FilterableFields
        {
            get
            {
                // The list is built on first access and then cached. Each lambda captures this
                // instance, so later changes to CustomerId, SupplierId or the dates apply without
                // rebuilding the list. A null criterion makes its predicate pass every item. In
                // the date predicates && binds tighter than ||, so they read as (truncated date
                // compares && bound set) || bound not set.
                return _filterableFields ?? (_filterableFields = new List<FilterableViewField<QualityCatalogItem>>
                {
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                        qualityCatalogItem.Code.Contains(MixedFilterString),
                        App.Resources.GetByKey(
                            "Entities.Default.Properties.Code.Label"
                        )
                    ),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                        qualityCatalogItem.Description.Contains(MixedFilterString),
                        App.Resources.GetByKey(
                            "Entities.Default.Properties.Description.Label"
                        )
                    ),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                            qualityCatalogItem.ExpirationDate >= DateTime.Today,
                        App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true
                    ),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                        CustomerId == null || CustomerId != null && qualityCatalogItem.CustomerId == CustomerId,
                        App.Resources.GetByKey(
                            "Entities.Default.Properties.Customer.Label")),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                        SupplierId == null || SupplierId != null && qualityCatalogItem.SupplierId == SupplierId ,
                        App.Resources.GetByKey(
                            "Entities.Default.Properties.Supplier.Label")),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                            DbFunctions.TruncateTime(qualityCatalogItem.EffectiveDate) >= EffectiveDate &&
                            EffectiveDate != null || EffectiveDate == null,
                        App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label")),
                    new FilterableViewField<QualityCatalogItem>(qualityCatalogItem =>
                            DbFunctions.TruncateTime(qualityCatalogItem.ExpirationDate) <= ExpirationDate &&
                            ExpirationDate != null || ExpirationDate == null,
                        App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"))
                });
            }
        }

        /// <summary>
        /// The control is created once and given this view model, so it edits the same properties
        /// that the predicates read.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter =
                                                          new QualityCatalogsAdvancedFilter(this));

        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                // A value is stored only if there is no expiration date or it is on or before that
                // date. Otherwise null is stored, not the value. Example: with an expiration of 10
                // March, setting 12 March leaves EffectiveDate null.
                if (ExpirationDate != null && value <= ExpirationDate ||
                    ExpirationDate == null)
                    _effectiveDate = value;
                else
                    _effectiveDate = null;

                // The notification is raised even when the value was replaced by null, so bound
                // controls show what was actually stored.
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                // This mirrors the EffectiveDate rule: with an effective date of 10 March, setting
                // 8 March stores null.
                if (EffectiveDate != null && value >= EffectiveDate ||
                    EffectiveDate == null)
                    _expirationDate = value;
                else
                    _expirationDate = null;

                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// The callback is handed to the base class, which uses it to run the filter.
        /// </summary>
        public QualityCatalogsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }

        public override void CleanUpProperties()
        {
            // After the base reset, each extra criterion is set back to null. Null passes neither
            // date setter's comparison, so the else branch stores null anyway.
            base.CleanUpProperties();
            CustomerId = null;
            SupplierId = null;
            EffectiveDate = null;
            ExpirationDate = null;
        }
    }
}
