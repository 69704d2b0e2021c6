/*
 * Deletes a suppliers statistical group through the base delete, then refreshes the list that
 * opened the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SuppliersStatisticalGroupDeleteViewModel : BaseDeleteViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup>
    {
        public SuppliersStatisticalGroupDeleteViewModel(IEditableListViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup> editableListViewModel, SuppliersStatisticalGroupModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            // The base delete runs first, so the Filter() that follows reloads the list without
            // the deleted row.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
