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
        /// Deletes the stored capacity through this view model's own context, then removes the
        /// model from the list.
        /// </summary>
        public override void Delete()
        {
            DbContext.VehicleTypeFluteCapacities.Remove(DbContext.VehicleTypeFluteCapacities.Find(Model.Entity.Id));
            DbContext.SaveChanges();
            SourceEditableListViewModel.ModelsList.Remove(Model);

            CloseDialog(2);
        }
    }
}
