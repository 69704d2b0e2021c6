/*
 * Deletes a machine catalog through the base delete view model, then re-runs the source list's
 * filter so the removed entry drops out of the displayed list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class MachineCatalogDeleteViewModel : BaseDeleteViewModel<MachineCatalogModel, MachineCatalog>
    {
        public MachineCatalogDeleteViewModel(IEditableListViewModel<MachineCatalogModel, MachineCatalog> editableListViewModel, MachineCatalogModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            base.SourceEditableListViewModel.Filter();
        }
    }
}
