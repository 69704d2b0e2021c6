/*
 * Exports labels for the pallets stored at one deposit location. The user picks a deposit, which
 * reloads the location choices, and then a location. Exporting loads that location's pallets and
 * splits them by whether their product group uses external label printing. Each of those pallets
 * gets one sync log entry, with a print type chosen in a dialog. The rest become row-pallet models
 * written to PDF files of at most LabelsPerPds labels, each opened once written, while a progress
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Pallets
{
    public class PalletLabelsExportViewModel : BaseViewModel
    {
        private int _depositId;
        private int _depositLocationId;
        /// <summary>
        /// Maximum number of labels per PDF file; 0 puts all non-external pallets into a single
        /// file.
        /// </summary>
        private int _labelsPerPds = 100;
        private DelegateCommand _exportLabelsCommand;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;


        #region Properties

        public int DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                // Re-queries CanExportLabels so the command's enabled state follows the new id.
                ExportLabelsCommand.RaiseCanExecuteChanged();
                // Clearing the cache makes the getter reload the locations of the new deposit on
                // its next read. The setter also raises the notification that makes the view read
                // it again. DepositLocationId keeps its previous value.
                DepositLocationsComboItems = null;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int DepositLocationId
        {
            get { return _depositLocationId; }
            set
            {
                _depositLocationId = value;
                ExportLabelsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        public int LabelsPerPds
        {
            get { return _labelsPerPds; }
            set
            {
                _labelsPerPds = value;
                NotifyPropertyChanged(nameof(LabelsPerPds));
            }
        }

        public DelegateCommand ExportLabelsCommand
        {
            get
            {
                if (_exportLabelsCommand == null)
                {
                    // Created on first access and reused afterwards. Exceptions from the export
                    // are caught inside the async lambda and shown as an error notification
                    // carrying their message.
                    _exportLabelsCommand = new DelegateCommand(
                        async (param) =>
                        {
                            try { await ExportLabels(); }
                            catch (Exception ex) { NotificationAlertManager.Send(ex.Message, string.Empty, Notification.Wpf.NotificationType.Error, ""); }
                        },
                        (param) => { return CanExportLabels(); });
                }

                return _exportLabelsCommand;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // Loaded once from non-deleted deposits and cached. Each entry maps the deposit id
                // to "Code - Description", so id 4 with code D1 and description Main becomes 4 →
                // "D1 - Main".
                if (_depositsComboItems == null)
                {
                    using (var deposits = new Models.DepositModel())
                    {
                        _depositsComboItems =
                            deposits
                                .GetEntities(x => !x.IsDeleted)
                                .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositsComboItems;
            }
        }
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    // Runs only while the cache is null, which the DepositId setter arranges. It
                    // keeps non-deleted locations whose DepositId equals the currently selected
                    // deposit.
                    using (var depositLocations = new Models.DepositLocationModel())
                    {
                        _depositLocationsComboItems =
                            depositLocations
                                .GetEntities(x => !x.IsDeleted && x.DepositId == DepositId)
                                .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositLocationsComboItems;
            }
            set
            {
                _depositLocationsComboItems = value;
                NotifyPropertyChanged(nameof(DepositLocationsComboItems));
            }
        }


        #endregion Properties

        public PalletLabelsExportViewModel() : base(true)
        {

        }

        #region Methods

        #region Private Methods

        private bool CanExportLabels()
        {
            // The ids are plain ints cast to int? only so IsNullOrZero can be called. The command
            // is enabled when that check is false for both ids.
            return ((int?)DepositId).IsNullOrZero() == false && ((int?)DepositLocationId).IsNullOrZero() == false;
        }

        private async Task ExportLabels()
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var progressLoading = await DialogManager.ShowProgressAsync((MahApps.Metro.Controls.MetroWindow)Window, string.Empty, string.Empty);
                try
                {
                    // The query below includes no related entities. The later in-memory checks on
                    // Product.ProductGroup read navigation properties, so they rely on lazy
                    // loading being on for this context.
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    // Matches on both the location and the location's deposit, so a location that
                    // does not belong to the selected deposit yields no pallets.
                    var pallets = await dbContext.Pallets.Where(x => x.DepositLocationId == DepositLocationId && x.DepositLocation.DepositId == DepositId && !x.IsDeleted).ToListAsync();

                    if (pallets.Any(x => x.Product.ProductGroup.IsExternalLabelPrinting))
                    {
                        // Defaults to palletPrint, which stays when there is no window or the user
                        // picks the print button; choosing Pdf switches to
                        // palletPrintDirectOrange.
                        var drDataTransferClass =
                                DrDataTransferClass.palletPrint;

                        if (Window != null)
                        {
                            var mySettings = new MetroDialogSettings()
                            {
                                AffirmativeButtonText = "Pdf",
                                NegativeButtonText = Core.Properties.Resources.Default_Tooltips_Print_Text
                            };

                            var result = await DialogManager.ShowMessageAsync(
                                (MahApps.Metro.Controls.MetroWindow)Window,
                                Core.Properties.Resources.Entities_BomDetail_Properties_LabelType_Label,
                                string.Empty,
                                MessageDialogStyle.AffirmativeAndNegative, mySettings);

                            if (result == MessageDialogResult.Affirmative)
                                drDataTransferClass = DrDataTransferClass.palletPrintDirectOrange;

                        }
                        NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, Notification.Wpf.NotificationType.Success, "");

                        // Entries are added one per external-printing pallet and then committed
                        // together by the single SaveChangesAsync after the loop.
                        foreach (var pallet in pallets.Where(x => x.Product.ProductGroup.IsExternalLabelPrinting))
                        {
                            SyncDataLog.WriteNoSave(dbContext, drDataTransferClass, pallet.Id);
                        }
                        await dbContext.SaveChangesAsync();
                    }
                    if (pallets.Any(x => !x.Product.ProductGroup.IsExternalLabelPrinting))
                    {
                        // Builds the models on a thread-pool thread. Each PalletModel is disposed
                        // right after its ProductTransactionRowPalletModel is taken, and only that
                        // inner model is kept.
                        var palletModels = await Task.Run(() =>
                        {
                            var models = new List<Models.DynaInboundProductTransactionRowPalletModel>();

                            foreach (var pallet in pallets.Where(x => !x.Product.ProductGroup.IsExternalLabelPrinting))
                            {
                                using (var palletModel = new Models.PalletModel(pallet))
                                {
                                    models.Add(palletModel.ProductTransactionRowPalletModel);
                                }
                            }

                            return models;
                        });

                        var chunkSize = LabelsPerPds;

                        // A LabelsPerPds of 0 is replaced by the number of models, e.g. 250
                        // pallets give a chunk size of 250 rather than 0. This branch runs only
                        // when at least one such pallet exists, so the count is not zero.
                        if (chunkSize == 0)
                        {
                            chunkSize = palletModels.Count;
                        }

                        foreach (var chunk in palletModels.ChunkBy(chunkSize))
                        {
                            var exporter = new PdfExporter<ProductTransactionRowPallet>();
                            exporter.DataSource = chunk;

                            var p = new Progress<int>();
                            // The file is opened, and the chunk's models removed from palletModels
                            // and disposed, only when the returned path is non-empty.
                            var tmpPath = await Exporter.ExportTask(exporter, "ProductTransactionRowPallet", null, null, p, false, true);

                            if (!String.IsNullOrEmpty(tmpPath))
                            {
                                // Process.Start with a file path opens the file in the application
                                // the shell associates with its type.
                                Process.Start(tmpPath);

                                foreach (var item in chunk)
                                {
                                    palletModels.Remove(item);
                                    item.Dispose();
                                }
                            }
                        }
                    }

                }
                finally
                {
                    // The progress dialog is closed once both branches have finished or one has failed.
                    await progressLoading.CloseAsync();
                }
            }
        }

        #endregion Private Methods

        #endregion Methods
    }
}
