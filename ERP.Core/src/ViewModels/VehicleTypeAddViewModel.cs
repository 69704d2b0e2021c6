/*
 * Backs the screen that creates a vehicle type. A lazily created inner list edits the type's flute
 * capacities on the entity's own collection and the shared database context. Saving calls the
 * model's Save with that context. A non-null result re-filters the source list, shows the saved
 * message and returns true. A null result shows the error message and returns false. Cancelling
 * does nothing here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
  public class VehicleTypeAddViewModel : BaseAddViewModel<VehicleTypeModel, VehicleType>
  {
    #region Fields

    /// <summary>
    /// Cache for the inner capacities list, filled on first read of the property below.
    /// </summary>
    private VehicleTypeFluteCapacitiesInnerEditableListViewModel _vehicleTypeFluteCapacitiesInnerEditableListViewModel;

    #endregion Fields

    #region Properties

    public VehicleTypeFluteCapacitiesInnerEditableListViewModel VehicleTypeFluteCapacitiesInnerEditableListViewModel
    {
      get
      {
        if (_vehicleTypeFluteCapacitiesInnerEditableListViewModel == null)
        {
          // Unlike the currency screens, this inner list gets only the collection and the context,
          // not the parent model.
          _vehicleTypeFluteCapacitiesInnerEditableListViewModel = new VehicleTypeFluteCapacitiesInnerEditableListViewModel(Model.Entity.VehicleTypeFluteCapacities, DbContext);
        }
        return _vehicleTypeFluteCapacitiesInnerEditableListViewModel;
      }
    }

    #endregion Properties

    #region Constructors / Destructors

    public VehicleTypeAddViewModel(IEditableListViewModel<VehicleTypeModel, VehicleType> editableListViewModel, VehicleTypeModel entityModel) : base(editableListViewModel, entityModel)
    {
    }

    #endregion Constructors / Destructors

    #region Methods

    public override async Task<bool> SaveAsync()
    {
      // Save is synchronous; a null result is treated as failure.
      var result = Model.Save(DbContext);

      if (result != null)
      {
        // Refresh the list that opened this screen before showing the message.
        SourceEditableListViewModel.Filter();
        Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)));
        return true;
      }

      // Reached only when Save returned null.
      Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
      return false;

    }

    public override async Task CancelAsync()
    {
      
    }

    #endregion Methods
  }
}
