/*
 * Deletes a quality catalog through the base delete logic and then calls Filter on the source
 * list, so the list is rebuilt rather than edited in place.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogDeleteViewModel : BaseDeleteViewModel<QualityCatalogModel, QualityCatalog>
    {
        public QualityCatalogDeleteViewModel(IEditableListViewModel<QualityCatalogModel, QualityCatalog> editableListViewModel, QualityCatalogModel model) : base(editableListViewModel, model)
        {

        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
