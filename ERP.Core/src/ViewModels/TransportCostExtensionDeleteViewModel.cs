/*
 * Deletes a transport cost extension through the base delete flow, then drops its model from the
 * source list's ModelsList so the list shows the removal at once.
 */
using System.Net.Http;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    public class TransportCostExtensionDeleteViewModel : BaseDeleteViewModel<TransportCostExtensionModel, TransportCostExtension>
    {
        #region Constructors

        public TransportCostExtensionDeleteViewModel(IEditableListViewModel<TransportCostExtensionModel, TransportCostExtension> editableListViewModel, TransportCostExtensionModel model)
            : base(editableListViewModel, model) { }


        #endregion

        #region Methods
        public override void Delete()
        {
            base.Delete();

            // Runs after the base delete and removes the same model instance from the displayed
            // list.
            this.SourceEditableListViewModel.ModelsList.Remove(Model);
        }
        #endregion
    }
}
