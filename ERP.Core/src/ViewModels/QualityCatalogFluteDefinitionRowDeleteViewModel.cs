using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel DeleteViewModel for QualityCatalogFluteDefinitionRow
    /// </summary>
    public class QualityCatalogFluteDefinitionRowDeleteViewModel : BaseDeleteViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow>
    {
        #region BACKEND
        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowDeleteViewModel" /> class.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model.</param>
        /// <param name="model">The Entity Model to be deleted</param>
        public QualityCatalogFluteDefinitionRowDeleteViewModel(IEditableListViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow> editableListViewModel, QualityCatalogFluteDefinitionRowModel model)
            : base(editableListViewModel, model)
        {
        }
        #endregion

        #region IDeleteViewModel interface
        public override void Delete()
        {
            // The base delete runs first; the model is then removed from the visible list so the
            // grid no longer shows it.
            base.Delete();
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
        #endregion
    }
}
