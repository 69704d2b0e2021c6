/*
 * Binds machine material rows to the base delete view model, passing the editable list and the
 * model through unchanged.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MachineMaterialDeleteViewModel : BaseDeleteViewModel<MachineMaterialModel, MachineMaterial>
    {
        public MachineMaterialDeleteViewModel(IEditableListViewModel<MachineMaterialModel, MachineMaterial> editableListViewModel, MachineMaterialModel model) : base(editableListViewModel, model)
        {

        }
    }
}
