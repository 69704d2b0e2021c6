/*
 * Supplies the filter fields for the quality-supplier search and builds them once, on first read
 * of FilterableFields, then caches them. The two text fields test the shared MixedFilterString
 * against both the quality's own value and the supplier's value, so a match on either side keeps
 * the row. Two more type fields are added only on an installation that is a bags factory and also
 * a box, integrated, sheets or folding carton factory. The filter callback given to the
 * constructor is passed straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.QualitySuppliers
{
    public class QualitySuppliersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<QualitySupplierDynaSearchItem>
    {
        /// <summary>
        /// Null until the first get; after that it holds the one list every later get returns.
        /// </summary>
        private List<FilterableDynaSearchField<QualitySupplierDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<QualitySupplierDynaSearchItem>> FilterableFields
        {
            get
            {
                // The lambdas read MixedFilterString each time they run, not when the list is
                // built, so caching the list does not freeze the filter text.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<QualitySupplierDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<QualitySupplierDynaSearchItem>(x => x.QualityCode.Contains(MixedFilterString) || x.SupplierQualityCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<QualitySupplierDynaSearchItem>(x => x.QualityDescription.Contains(MixedFilterString) || x.SupplierQualityDescription.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false)
                    };

                    // Both checks must hold. A bags-only installation fails the inner check and
                    // keeps just the two text fields.
                    if (Domain.Utilities.InstallationUtils.IsBagsFactory())
                    {
                        if (Domain.Utilities.InstallationUtils.IsBoxFactory() || Domain.Utilities.InstallationUtils.IsIntegratedFactory() || Domain.Utilities.InstallationUtils.IsSheetsFactory() ||
                            Domain.Utilities.InstallationUtils.IsFoldingCartonFactory())
                        {
                            // Both fields share the group "TypeFilter". The first keeps every type
                            // except bag qualities, and the second keeps only
                            // bag qualities.
                            _filterableFields.Add(new FilterableDynaSearchField<QualitySupplierDynaSearchItem>(quality => quality.QualityType != (int)ERP.Database.QualityType.Bag,
                                App.Resources.GetByKey("Entities.Quality.Properties.ShowBoxQuality.Label"), false, false, "TypeFilter"));

                            // This is the complement of the previous predicate, so every quality
                            // type is kept by exactly one of the two fields.
                            _filterableFields.Add(new FilterableDynaSearchField<QualitySupplierDynaSearchItem>(quality => quality.QualityType == (int)ERP.Database.QualityType.Bag,
                                App.Resources.GetByKey("Entities.Quality.Properties.ShowBagQuality.Label"), false, false, "TypeFilter"));
                        }
                    }
                }
                // The installation checks run only on the first get; later gets skip them and
                // return the same instance.
                return _filterableFields;
            }
        }

        /// <summary>
        /// The callback passed here is the one the list view model supplies, so filter changes can
        /// trigger a list rebuild.
        /// </summary>
        public QualitySuppliersDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
