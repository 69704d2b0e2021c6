/*
 * Backs the window for creating a machine catalog entry. It offers the machine choices and exposes
 * inner editable lists over the new entity's hourly costs and flute catalogs, then saves through
 * the model. The inner lists share this view model's DbContext, so their edits are tracked by the
 * same context that SaveAsync passes to Model.Save. Saving is enabled only once a machine is
 * chosen, and a successful save refreshes the list that opened the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows.Threading;
using System.Windows;
using System.Data.Entity;
using ERP.Core.Components;

namespace ERP.Core.ViewModels
{
    public class MachineCatalogAddViewModel : BaseAddViewModel<MachineCatalogModel, MachineCatalog>
    {
        #region Fields

        private Dictionary<int, string> _machinesComboItems;

        private HourlyMachineCatalogCostsInnerEditableListViewModel _hourlyMachineCatalogCostsInnerEditableListViewModel;

        private FluteMachineCatalogsInnerEditableListViewModel _fluteMachineCatalogsInnerEditableListViewModel;
        #endregion

        #region Properties

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // Loaded on first read and then cached, so machines added while the window is open
                // do not appear. The dictionary is built inside the using block, so the query has
                // run before the model is disposed.
                if (_machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machinesComboItems;
            }
        }

        public HourlyMachineCatalogCostsInnerEditableListViewModel HourlyMachineCatalogCostsInnerEditableListViewModel
        {
            get
            {
                // Created on first read from the entity's cost collection, so Model must already
                // be set. The entity itself is passed in as well.
                if (_hourlyMachineCatalogCostsInnerEditableListViewModel == null)
                {
                    _hourlyMachineCatalogCostsInnerEditableListViewModel = new HourlyMachineCatalogCostsInnerEditableListViewModel(Model.Entity.HourlyMachineCatalogCosts, DbContext, Model.Entity);
                }

                return _hourlyMachineCatalogCostsInnerEditableListViewModel;
            }
        }

        public FluteMachineCatalogsInnerEditableListViewModel FluteMachineCatalogsInnerEditableListViewModel
        {
            get
            {
                if (_fluteMachineCatalogsInnerEditableListViewModel == null)
                {
                    _fluteMachineCatalogsInnerEditableListViewModel = new FluteMachineCatalogsInnerEditableListViewModel(Model.Entity.FluteMachineCatalogs, DbContext);
                }

                return _fluteMachineCatalogsInnerEditableListViewModel;
            }
        }

        #endregion

        public MachineCatalogAddViewModel(IEditableListViewModel<MachineCatalogModel, MachineCatalog> editableListViewModel, MachineCatalogModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #region Business Methods

        public override async Task CancelAsync()
        {
            // NO ES NECESARIO HACER NADA AL CERRAR LA VENTANA.
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result counts as a failed save; any other result counts as success.
            var machineCatalog = Model.Save(DbContext);

            if (machineCatalog != null)
            {
                // Re-runs the source list's filter so the new catalog appears in it.
                SourceEditableListViewModel.Filter();

                // Notificar éxito
                Window.Dispatcher.Invoke(() =>
                {
                    // Queued through the window's dispatcher so the snackbar is updated on its UI
                    // thread.
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            // Mostrar mensaje de error
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty));
            });

            return false;
        }
        public override bool CanSave()
        {
            // Short-circuits: when MachineId is null or 0, IsNullOrZero returns true and
            // base.CanSave is never called, so saving stays disabled.
            return !MathExtensions.IsNullOrZero(Model.Entity.MachineId) && base.CanSave();
        }
        #endregion
        public bool CanManageRatio
        {
            get 
            {
                // Read on each access; true only when CustomizedCode.IsObnora returns true.
                return CustomizedCode.IsObnora();
            }
        }
    }
}
