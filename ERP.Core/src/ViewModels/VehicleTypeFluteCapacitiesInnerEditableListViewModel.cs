/*
 * Lists vehicle type flute capacities held in a parent's collection, with add and edit done in
 * dialogs. Each dialog receives this list, so its save writes back into the same collection.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.VehicleTypeFluteCapacities;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class VehicleTypeFluteCapacitiesInnerEditableListViewModel : BaseInnerEditableListViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity>
    {
        public VehicleTypeFluteCapacitiesInnerEditableListViewModel(ObservableCollection<VehicleTypeFluteCapacity> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // A new empty capacity, wrapped in its model, goes to the add control. It joins the
            // parent collection only when that dialog saves.
            var addWindow = new AddWindow(new VehicleTypeFluteCapacityAdd(this, new VehicleTypeFluteCapacityModel(new VehicleTypeFluteCapacity())), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationAdd.Title.Label");
        }

        public override void Edit(VehicleTypeFluteCapacityModel model)
        {
            // The edit control gets the existing model, so edits change the capacity already held
            // in the collection.
            var addWindow = new EditWindow(new VehicleTypeFluteCapacityEdit(this, model), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationEdit.Title.Label");
        }

        public override void Delete(VehicleTypeFluteCapacityModel model)
        {
        }

        public override VehicleTypeFluteCapacityModel ModelBuilder(VehicleTypeFluteCapacity entity)
        {
            // Wraps each capacity of the collection in its model for display.
            return new VehicleTypeFluteCapacityModel(entity);
        }
    }
}
