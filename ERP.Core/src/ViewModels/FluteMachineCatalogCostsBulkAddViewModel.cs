using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel responsible for managing the bulk addition of FluteMachineCatalogCost entities.
    /// Inherits from BaseBulkAddViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>, which provides common bulk add operations.
    /// Additional properties or methods specific to the bulk addition of FluteMachineCatalogCost entities can be added here.
    /// </summary>
    public class FluteMachineCatalogCostsBulkAddViewModel : BaseBulkAddViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>
    {
        #region Properties

        private DelegateCommand _clearMaterialModelCommand = null;
        public DelegateCommand ClearMaterialModelCommand { get { if (_clearMaterialModelCommand == null) { _clearMaterialModelCommand = new DelegateCommand(param => ClearMaterialModel(param as FluteMachineCatalogCostModel), param => true); } return _clearMaterialModelCommand; } }
        #endregion
        public FluteMachineCatalogCostsBulkAddViewModel(IEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost> editableListViewModel, ObservableCollection<FluteMachineCatalogCostModel> modelsList) : base(editableListViewModel, modelsList)
        {
        }

        public override void Cancel()
            => CloseDialog();

        public override bool CanSave()
        {
            // No rules are added beyond the base ones yet, so this gives the same result as the
            // base check.
            if (!base.CanSave())
                return false;

            return true;
        }

        /// <summary>
        /// Save only closes the dialog; the rows in the models list are kept by the caller.
        /// </summary>
        public override void Save()
            => CloseDialog();

        /// <summary>
        /// The command parameter is cast with "as", so a parameter that is not this model arrives
        /// as null and causes a NullReferenceException here.
        /// </summary>
        public void ClearMaterialModel(FluteMachineCatalogCostModel FluteMachineCatalogCostModel)
        {
            // All three cost figures are reset to zero on the entity itself, so the change goes
            // through to the bound row immediately.
            FluteMachineCatalogCostModel.Entity.FixCost = 0;
            FluteMachineCatalogCostModel.Entity.AmortizationCost = 0;
            FluteMachineCatalogCostModel.Entity.VariableCost = 0;
        }
    }
}
