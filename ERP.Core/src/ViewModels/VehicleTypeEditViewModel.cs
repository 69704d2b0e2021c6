/*
 * Backs the vehicle type edit screen. The constructor loads the type by id with its flute
 * capacities included. A lazily built inner list edits those capacities on the same entity and
 * context. Saving goes through the model and, on success, re-filters the source list and shows a
 * snackbar message. Cancelling closes the dialog and, for a type that is not new, reloads its
 * values from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
  public class VehicleTypeEditViewModel : BaseEditViewModel<VehicleTypeModel, VehicleType>
  {
    #region Fields

    /// <summary>
    /// Cache for the inner capacities list, created on first access.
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
          // Reads Model.Entity, so the first access must come after the constructor has loaded
          // Model.
          _vehicleTypeFluteCapacitiesInnerEditableListViewModel = new VehicleTypeFluteCapacitiesInnerEditableListViewModel(Model.Entity.VehicleTypeFluteCapacities, DbContext);
        }
        return _vehicleTypeFluteCapacitiesInnerEditableListViewModel;
      }
    }

      #endregion Properties

      #region Constructors / Destructors

      public VehicleTypeEditViewModel(IEditableListViewModel<VehicleTypeModel, VehicleType> editableListViewModel, int vehicleTypeId)
        : base(editableListViewModel, vehicleTypeId, null)
    {
      // VehicleTypeFluteCapacities is named for loading with the type because the inner list reads
      // that collection.
      Model = new VehicleTypeModel(vehicleTypeId, DbContext, new List<string>() { "VehicleTypeFluteCapacities" });

      // Called only once Model has been loaded by id.
      InitializeViewModel();
    }

    #endregion Constructors / Destructors

    #region Methods

    public override async Task<bool> SaveAsync()
    {
      // A null result from Save means failure; anything else is success.
      var result = Model.Save(DbContext);

      if (result != null)
      {
        // Re-filter the source list only after a successful save.
        SourceEditableListViewModel.Filter();
        Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)));
        return true;
      }

      // Error path: the snackbar reports the failure and false goes back to the caller.
      Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
      return false;

    }

    public override async Task CancelAsync()
    {
      // The dialog is closed on the application's UI thread first.
      Application.Current.Dispatcher.Invoke(() => CloseDialog());
      // New entities have no stored row to reload, so only existing types are restored from the
      // database.
      if (!Model.Entity.IsNew)
      {
        await DbContext.Entry(Model.Entity).ReloadAsync();
      }
    }

    #endregion Methods
  }
}
