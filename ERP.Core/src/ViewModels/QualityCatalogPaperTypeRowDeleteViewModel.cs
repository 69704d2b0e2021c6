/*
 * Removes a paper-type row: the base delete logic runs first, then the row's model is taken out of
 * the editable list's ModelsList, so the shown list no longer contains it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogPaperTypeRowDeleteViewModel : BaseDeleteViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow>
    {
        #region Constructors

        public QualityCatalogPaperTypeRowDeleteViewModel(IEditableListViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow> editableListViewModel, QualityCatalogPaperTypeRowModel model)
            : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Public Override Methods

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }

        #endregion
    }
}
