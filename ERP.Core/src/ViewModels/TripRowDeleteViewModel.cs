/*
 * Deletes a trip row by first removing its model from the owning editable list's models, then
 * running the shared base deletion.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels;

public class TripRowDeleteViewModel : BaseDeleteViewModel<TripRowModel, TripRow>
{
    public TripRowDeleteViewModel(IEditableListViewModel<TripRowModel, TripRow> editableListViewModel,
        TripRowModel model) : base(editableListViewModel, model)
    {
    }

    public override void Delete()
    {
        // The row leaves the visible list before the base deletion runs.
        SourceEditableListViewModel.ModelsList.Remove(Model);
        base.Delete();
    }
}
