using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class VehicleTypeFluteCapacityDeleteViewModel : BaseDeleteViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity>
    {
        public VehicleTypeFluteCapacityDeleteViewModel(IEditableListViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity> editableListViewModel, VehicleTypeFluteCapacityModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Removes only the model from the list, so the underlying entity and the database context
        /// are not touched.
        /// </summary>
        public override void Delete()
        {
            SourceEditableListViewModel.ModelsList.Remove(Model);

            CloseDialog(2);
        }
    }
}
