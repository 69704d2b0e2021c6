/*
 * Supplies the text filters for the machines grid. Each filterable field pairs a predicate on a
 * MachineItem with a localized label. The list is built on the first read of FilterableFields and
 * reused afterwards. The constructor hands the filter callback to the base.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Machines
{
    public class MachinesViewFilterViewModel : BaseViewFilterViewModel<MachineItem>
    {
        private List<FilterableViewField<MachineItem>> _filterableFields;

        public override List<FilterableViewField<MachineItem>> FilterableFields
        {
            get
            {
                // The predicates read MixedFilterString when they run, not when the list is built,
                // so caching the list still follows the current search text. Unit counts are
                // matched as text, so a search for "2" finds both 2 and 12. These three also pass
                // false, unlike Code and Description.
                _filterableFields ??= new()
                {
                    new(x => x.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                    new(x => x.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                    new(x => x.PrintingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.PrintingUnits.Label"), false),
                    new(x => x.PaintingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.PaintingUnits.Label"), false),
                    new(x => x.GluingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.GluingUnits.Label"), false),
                };

                return _filterableFields;
            }
        }

        public MachinesViewFilterViewModel(Func<Task> filter) : base(filter)
        { }

        public override void InitializeViewModel()
        { }
    }
}
