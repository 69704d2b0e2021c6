/*
 * Deletes a measure unit through the base delete logic, then refreshes the source list.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MeasureUnitDeleteViewModel : BaseDeleteViewModel<MeasureUnitModel, MeasureUnit>
    {
        public MeasureUnitDeleteViewModel(IEditableListViewModel<MeasureUnitModel, MeasureUnit> editableListViewModel, MeasureUnitModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the refreshed list no longer shows the removed unit.
            SourceEditableListViewModel.Filter();
        }
    }
}
