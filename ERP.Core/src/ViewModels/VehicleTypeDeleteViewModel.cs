/*
 * Confirms and carries out removal of a vehicle type, then re-filters the list the dialog was
 * opened from.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
  public class VehicleTypeDeleteViewModel : BaseDeleteViewModel<VehicleTypeModel, VehicleType>
  {
    #region Constructors / Destructors

    public VehicleTypeDeleteViewModel(IEditableListViewModel<VehicleTypeModel, VehicleType> editableListViewModel, VehicleTypeModel model) : base(editableListViewModel, model)
    {
    }

    #endregion Constructors / Destructors

    #region Methods


    public override void Delete()
    {
      // The source list is re-filtered only after the base deletion has returned.
      base.Delete();
      SourceEditableListViewModel.Filter();
    }
    #endregion Methods
  }
}
