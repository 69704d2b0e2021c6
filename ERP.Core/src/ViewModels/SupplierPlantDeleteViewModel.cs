/*
 * Delete view model for a supplier plant that adds nothing to the base delete behaviour and only
 * passes its list and model through.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SupplierPlantDeleteViewModel : BaseDeleteViewModel<SupplierPlantModel, SupplierPlant>
    {
        public SupplierPlantDeleteViewModel(IEditableListViewModel<SupplierPlantModel, SupplierPlant> editableListViewModel, SupplierPlantModel model) : base(editableListViewModel, model)
        {
        }
    }
}
