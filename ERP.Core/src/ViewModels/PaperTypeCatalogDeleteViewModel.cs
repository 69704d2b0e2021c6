/*
 * Deletes a paper type catalog row using the base delete logic, then calls Filter on the source
 * list so the removed row disappears from the results shown.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogDeleteViewModel : BaseDeleteViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        public PaperTypeCatalogDeleteViewModel(IEditableListViewModel<PaperTypeCatalogModel, PaperTypeCatalog> editableListViewModel, PaperTypeCatalogModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
