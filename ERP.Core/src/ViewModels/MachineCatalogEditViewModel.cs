/*
 * Backs the window for editing a stored machine catalog. It reloads the catalog by id together
 * with its hourly costs, its flute catalogs and their costs, then exposes machine choices and
 * inner editable lists over those collections. The inner lists share this view model's DbContext,
 * so their changes are tracked by the context handed to Model.Save. Cancelling closes the dialog
 * and, for entities already in the database, reloads the entity so unsaved values in the shared
 * context are discarded.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Core.Models;
using System;
using System.Runtime.ConstrainedExecution;
using System.Windows.Threading;
using System.Windows;
using System.Data.Entity;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows.Documents;
using ERP.Core.Components;

namespace ERP.Core.ViewModels
{
    public class MachineCatalogEditViewModel : BaseEditViewModel<MachineCatalogModel, MachineCatalog>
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
                // Cached after the first read. The dictionary is built before the MachineModel is
                // disposed.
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
                // Built lazily from the collection the constructor eager-loads through its
                // HourlyMachineCatalogCosts include path. The entity is passed in as well.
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
                    // Uses the FluteMachineCatalogs collection and each item's costs, both loaded
                    // by the constructor's include paths.
                    _fluteMachineCatalogsInnerEditableListViewModel = new FluteMachineCatalogsInnerEditableListViewModel(Model.Entity.FluteMachineCatalogs, DbContext);
                }

                return _fluteMachineCatalogsInnerEditableListViewModel;
            }
        }

        #endregion

        public MachineCatalogEditViewModel(IEditableListViewModel<MachineCatalogModel, MachineCatalog> editableListViewModel, int machineCatalogId) : base(editableListViewModel, machineCatalogId)
        {
            // Eager-load paths: the two collections, plus each flute catalog's
            // FluteMachineCatalogCosts through the dotted path, so the inner lists start with
            // their rows loaded.
            var includeForEdition = new List<string>
                {nameof(MachineCatalog.HourlyMachineCatalogCosts),
                 nameof(MachineCatalog.FluteMachineCatalogs),
                    $"{nameof(MachineCatalog.FluteMachineCatalogs)}.{nameof(FluteMachineCatalog.FluteMachineCatalogCosts)}",
                };

            // Model is replaced here after the base constructor has run. InitializeViewModel comes
            // next so it works on this loaded model.
            Model = new MachineCatalogModel(machineCatalogId, DbContext, includeForEdition);

            InitializeViewModel();
        }

        #region Business Methods

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed.
            var machineCatalog = Model.Save(DbContext);

            if (machineCatalog != null)
            {
                // Actualizar la lista
                SourceEditableListViewModel.Filter();

                // Notificar éxito
                Window.Dispatcher.Invoke(() =>
                    {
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

        public override async Task CancelAsync()
        {
            // The dialog is closed on the application's UI thread before any reload.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());

            // A new entity has no stored row to reload. For a stored one, ReloadAsync overwrites
            // the tracked entity's property values with the database values, dropping unsaved
            // edits held in the shared context.
            if (!Model.Entity.IsNew)
            {
                // Reset DataBrokers
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        public override bool CanSave()
        {
            // When MachineId is null or 0, saving is blocked and base.CanSave is not evaluated.
            return !MathExtensions.IsNullOrZero(Model.Entity.MachineId) && base.CanSave();
        }
        #endregion
        public bool CanManageRatio
        {
            get
            {
                // True only when CustomizedCode.IsObnora returns true; checked on each read.
                return CustomizedCode.IsObnora();
            }
        }
    }
}
