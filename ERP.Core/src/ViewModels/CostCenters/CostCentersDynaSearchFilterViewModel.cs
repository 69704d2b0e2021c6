/*
 * Defines the fields a cost-center dynamic search can filter on. Each field pairs a predicate,
 * which tests whether a property contains the shared MixedFilterString, with a localized label and
 * a flag. The filter callback given to the constructor goes to the base class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCentersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<CostCenterDynaSearchItem>
    {
        private List<FilterableDynaSearchField<CostCenterDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<CostCenterDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built on first read and cached, so the labels are looked up once.
                // The lambdas read MixedFilterString each time they run, so later changes to the
                // filter text still apply. Code and Description pass true as the third argument,
                // while Department and Plant pass false.
                return _filterableFields ?? (_filterableFields = new List<FilterableDynaSearchField<CostCenterDynaSearchItem>>
                {
                    new FilterableDynaSearchField<CostCenterDynaSearchItem>(costCenter => costCenter.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                    new FilterableDynaSearchField<CostCenterDynaSearchItem>(costCenter => costCenter.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                    new FilterableDynaSearchField<CostCenterDynaSearchItem>(costCenter => costCenter.Department.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CostCenter.Properties.Department.Label"), false),
                    new FilterableDynaSearchField<CostCenterDynaSearchItem>(costCenter => costCenter.Plant.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CostCenter.Properties.Plant.Label"), false),
                });
            }
        }

        public CostCentersDynaSearchFilterViewModel(System.Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
