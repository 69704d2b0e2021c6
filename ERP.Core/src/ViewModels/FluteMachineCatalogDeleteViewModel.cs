using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Interfaces.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel responsible for handling the associated logic to FluteMachineCatalogs' deletion operations.
    /// This ViewModel is instantiated within Views related to FluteMachineCatalog 's deletion procedures.
    /// </summary>
    public class FluteMachineCatalogDeleteViewModel : BaseDeleteViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        #region Constructors

        public FluteMachineCatalogDeleteViewModel(IEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog> editableListViewModel, FluteMachineCatalogModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods

        public override void Delete()
        {
            // The list is filtered again after the base deletion so the removed row disappears and
            // the current filter still applies.
            base.Delete();
            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
