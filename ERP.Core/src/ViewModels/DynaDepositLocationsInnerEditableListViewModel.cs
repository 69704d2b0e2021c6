/*
 * Manages the editable list of deposit locations that belong to one deposit. The entities live in
 * FatherCollection, and ModelBuilder wraps each one into a DepositLocationModel for display. Add
 * and Edit open modal dialogs whose contents get this instance, so they work on the same
 * collection and DbContext. Commands toggle the deposit's default inbound and default split
 * locations, append generated machine locations, and export location barcodes to PDF. Every change
 * to the collection or to the defaults ends by raising ModelsList so the rows are rebuilt.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaDepositLocations;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class DynaDepositLocationsInnerEditableListViewModel : BaseInnerEditableListViewModel<DepositLocationModel, DepositLocation>
    {
        /// <summary>
        /// The deposit that owns the listed locations. The two default toggles write to it, and
        /// ModelBuilder and GenerateMachineLocations read it.
        /// </summary>
        private Deposit _fatherEntity;

        private DepositLocationModel _selectedDepositLocationModel;
        private ERP.Core.Models.DepositLocationModel _selectedDepositLocationMachineModel;
        /// <summary>
        /// Each command is created on the first read of its property and then reused.
        /// </summary>
        private DelegateCommand _setDefaultDepositLocationCommand;
        private DelegateCommand _setDefaultSplitDepositLocationCommand;

        private DelegateCommand _generateMachineLocationsCommand;

        private DelegateCommand _exportLocationPdfCommand;
        private DelegateCommand _exportMachineLocationPdfCommand;

        public Deposit FatherEntity
        {
            get
            {
                return this._fatherEntity;
            }
            set
            {
                this._fatherEntity = value;
                this.NotifyPropertyChanged("FatherEntity");
            }
        }

        public DepositLocationModel SelectedDepositLocationModel
        {
            get
            {
                return this._selectedDepositLocationModel;
            }
            set
            {
                this._selectedDepositLocationModel = value;
                this.NotifyPropertyChanged("SelectedDepositLocationModel");
            }
        }

        public ERP.Core.Models.DepositLocationModel SelectedDepositLocationMachineModel
        {
            get
            {
                return this._selectedDepositLocationMachineModel;
            }
            set
            {
                this._selectedDepositLocationMachineModel = value;
                this.NotifyPropertyChanged("SelectedDepositLocationMachineModel");
            }
        }

        public DelegateCommand SetDefaultDepositLocationCommand
        {
            get
            {
                if (this._setDefaultDepositLocationCommand == null)
                {
                    // The parameter is cast with as, so a parameter that is not a DepositLocation
                    // arrives as null, and SetDefaultDepositLocation then sets the default to null
                    // in both of its branches.
                    this._setDefaultDepositLocationCommand = new DelegateCommand((param => this.SetDefaultDepositLocation(param as DepositLocation)));
                }

                return this._setDefaultDepositLocationCommand;
            }
        }

        public DelegateCommand SetDefaultSplitDepositLocationCommand
        {
            get
            {
                if (this._setDefaultSplitDepositLocationCommand == null)
                {
                    this._setDefaultSplitDepositLocationCommand = new DelegateCommand((param => this.SetDefaultSplitDepositLocation(param as DepositLocation)));
                }

                return this._setDefaultSplitDepositLocationCommand;
            }
        }

        public DelegateCommand GenerateMachineLocationsCommand
        {
            get
            {
                if (this._generateMachineLocationsCommand == null)
                {
                    this._generateMachineLocationsCommand = new DelegateCommand((param => this.GenerateMachineLocations()));
                }

                return this._generateMachineLocationsCommand;
            }
        }

        public DelegateCommand ExportLocationPdfCommand
        {
            get
            {
                if (this._exportLocationPdfCommand == null)
                {
                    // Both export commands share the same can-execute test, which checks that the
                    // barcode template file exists. They differ only in the isMachineLocation
                    // flag.
                    this._exportLocationPdfCommand = new DelegateCommand(
                        (param => this.ExportLocationPdf(param)),
                        (param => this.CanExportLocationPdf()));
                }

                return this._exportLocationPdfCommand;
            }
        }

        public DelegateCommand ExportMachineLocationPdfCommand
        {
            get
            {
                if (this._exportMachineLocationPdfCommand == null)
                {
                    this._exportMachineLocationPdfCommand = new DelegateCommand(
                        (param => this.ExportLocationPdf(param, true)),
                        (param => this.CanExportLocationPdf()));
                }

                return this._exportMachineLocationPdfCommand;
            }
        }

        public DynaDepositLocationsInnerEditableListViewModel(ObservableCollection<DepositLocation> fatherCollection, ErpDatabaseContainer dbContext, Deposit fatherEntity, DynaWindow window) : base(fatherCollection, dbContext)
        {
            this.FatherEntity = fatherEntity;
            // This window is the owner for the add and edit dialogs and for the export progress
            // dialog.
            this.Window = window;
        }

        public override DepositLocationModel ModelBuilder(DepositLocation entity)
        {
            DepositLocationModel model = new DepositLocationModel(entity);
            model.SetIsDefault(FatherEntity);
            model.SetIsDefaultSplit(FatherEntity);

            // Loads the machine through the shared DbContext and sets it on the entity itself.
            // ExportLocationPdf later splits locations by Machine being null or not on these same
            // entities.
            if (model.Entity.MachineId.HasValue)
            {
                var machineModel = new MachineModel(model.Entity.MachineId.Value, DbContext);
                model.Entity.Machine = machineModel.Entity;
            }

            return model;
        }

        #region Class Methods

        public override void Add(object param)
        {
            // Starts from a blank DepositLocation. The new entity reaches FatherCollection only
            // when the add dialog saves.
            var window = new AddWindow(new DynaDepositLocationsAdd(this, new DepositLocationModel(new DepositLocation())), false);
            window.MinHeight = 280;
            window.MinWidth = 650;

            // This is a resource key, not shown text, and it is passed to OpenWindowDialog.
            var title = "DepositLocations.DepositLocationAdd.Title.Text";

            WindowsManager.OpenWindowDialog(window, Window, title);
        }

        public override void Delete(DepositLocationModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only an entity the context tracks is removed from the DepositLocations set. A
            // detached one is just taken out of the collection, which keeps DbSet.Remove from
            // throwing.
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.DepositLocations.Remove(model.Entity);
            }

            this.NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(DepositLocationModel model)
        {
            var window =
                new EditWindow(new DynaDepositLocationsEdit(this, model), false);
            window.MinHeight = 280;
            window.MinWidth = 650;

            var title = "DepositLocations.DepositLocationEdit.Title.Text";

            WindowsManager.OpenWindowDialog(window, Window, title);
        }

        public void SetDefaultDepositLocation(DepositLocation depositLocation)
        {           
            // The comparison is by reference, so the same button toggles the default. For example,
            // if A is the default, choosing A again clears it, and choosing B makes B the default.
            if (this.FatherEntity.DefaultInboundLocation == depositLocation)
            {
                this.FatherEntity.DefaultInboundLocation = null;
            }
            else
            {
                this.FatherEntity.DefaultInboundLocation = depositLocation;
            }

            this.NotifyPropertyChanged("ModelsList");
        }

        public void SetDefaultSplitDepositLocation(DepositLocation depositLocation)
        {
            // Same toggle as the inbound default, applied to DefaultSplitDepositLocation.
            if (this.FatherEntity.DefaultSplitDepositLocation == depositLocation)
            {
                this.FatherEntity.DefaultSplitDepositLocation = null;
            }
            else
            {
                this.FatherEntity.DefaultSplitDepositLocation = depositLocation;
            }
            
            this.NotifyPropertyChanged("ModelsList");
        }

        public void GenerateMachineLocations()
        {
            // GetMachinesLocations receives both the deposit and the current collection. Whatever
            // it returns is appended to FatherCollection without further checks.
            var machineLocations = DepositLocationModel.GetMachinesLocations(this.FatherEntity, this.FatherCollection);

            foreach (var machineLocation in machineLocations)
            {
                this.FatherCollection.Add(machineLocation);
            }

            this.NotifyPropertyChanged("ModelsList");
        }

        private bool CanExportLocationPdf()
        {
            // Disable when doesn't have templates XML
            return ZlpIOHelper.FileExists($"{DynaAssetsManager.GetClientPdfTemplatesPath()}\\DepositLocationBarcode\\Model\\Body.xml");
        }

        /// <summary>
        /// With a null parameter, the export takes every non-deleted location, either those with a
        /// machine or those without, depending on isMachineLocation. With a DepositLocation
        /// parameter it takes only that one. Any other parameter leaves the list empty, and the
        /// empty list leads to the error notification.
        /// </summary>
        private async Task ExportLocationPdf(object param, bool isMachineLocation = false)
        {
            List<DepositLocation> depositLocations = new List<DepositLocation>();

            if (param == null)
            {
                depositLocations = this.FatherCollection.Where(x => !x.IsDeleted).Where(x => isMachineLocation ? x.Machine != null : x.Machine == null).ToList();
            }
            else if(param is DepositLocation deposiLocation)
            {
                depositLocations.Add(deposiLocation);
            }


            // The progress dialog is opened before the try block, so both the success path and the
            // catch block can close it.
            var loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {
                if (!depositLocations.Any())
                {
                    // An empty selection is sent to the catch block, so it shows the same error
                    // notification as a failed export.
                    throw new Exception();
                }

                PdfExporter<DepositLocation> depositLocationFormatEspec = new PdfExporter<DepositLocation>()
                {
                    DataSource = depositLocations
                };

                // The template name "DepositLocationBarcode" matches the folder that
                // CanExportLocationPdf checks for Body.xml. The loader is closed only after a path
                // comes back.
                var originFile = await Exporter.ExportTask(depositLocationFormatEspec, "DepositLocationBarcode", null, null, new Progress<int>(), false, true);
                if (!string.IsNullOrWhiteSpace(originFile))
                {
                    // Opens the produced file through the operating system. If this call throws,
                    // the catch block shows the error and closes the loader.
                    Process.Start(originFile);
                    await loader.CloseAsync();
                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                // Every failure in the try block, including an empty selection or an empty path,
                // ends here with one generic error notification, and the exception is not kept.
                NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, NotificationType.Error);
                await loader.CloseAsync();
            }
        }

        #endregion
    }
}
