/*
 * Backs a pallet detail window by building child view models and commands on demand, exporting or
 * printing the pallet, confirming a suspended inbound row, and opening a location-history window.
 * Export is static and opens its own database context from the selected connection string, so it
 * works from a pallet id alone; the instance Export just forwards the current pallet and window.
 * ManageSuspended also uses a private context, while HasLocationChanges and ViewLocationHistory
 * use the inherited DbContext. OnWindowSet matters because the shared PalletJoinViewModel keeps
 * whatever Window held when it was first built.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect;
using DynaConnect.ZEBRA;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Pallets;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels
{
    public class PalletViewViewModel : BaseViewViewModel<PalletModel, Pallet>
    {
        #region Attributes

        /// <summary>
        /// Built on first access of PalletJoinViewModel and then reused; OnWindowSet later passes
        /// it the real window.
        /// </summary>
        private PalletJoinViewModel _palletJoinViewModel;
        private DelegateCommand _viewLocationHistoryCommand;
        private DelegateCommand _manageSuspendedCommand;
        /// <summary>
        /// Null means the location query has not run yet; once computed the answer stays cached for
        /// this instance, so location rows added later are not seen.
        /// </summary>
        private bool? _hasLocationChanges;
        /// <summary>
        /// Nullable so the setting is read only once, on first access.
        /// </summary>
        private bool? _isUDCDecimalNumberVisible;

        #endregion

        #region Properties

        public PalletJoinViewModel PalletJoinViewModel
        {
            get
            {
                if (_palletJoinViewModel == null)
                    _palletJoinViewModel = new PalletJoinViewModel(Model, DbContext, Window);

                return _palletJoinViewModel;
            }
        }

        public DelegateCommand ViewLocationHistoryCommand
        {
            get
            {
                if (_viewLocationHistoryCommand == null)
                    _viewLocationHistoryCommand = new DelegateCommand(param => ViewLocationHistory(), param => CanViewLocationHistory());

                return _viewLocationHistoryCommand;
            }
        }

        public DelegateCommand ManageSuspendedCommand
        {
            get
            {
                if (_manageSuspendedCommand == null)
                    _manageSuspendedCommand = new DelegateCommand(param => ManageSuspended());

                return _manageSuspendedCommand;
            }
        }

        public bool? HasLocationChanges
        {
            get
            {
                if (_hasLocationChanges != null)
                    return _hasLocationChanges;

                // Climbs to the first ancestor of the current pallet, then collects the ids of
                // that ancestor's whole lineage, so a location recorded on any related pallet
                // counts, not only on this one.
                var allPallets = PalletModel.GetPalletDinasty(PalletModel.GetFirstAncestor(Model.Entity.Id, DbContext).Id, DbContext).Select(x => x.Id).ToList();

                // Only non-deleted location rows count; Contains over the in-memory id list turns
                // into an IN filter in the SQL query.
                _hasLocationChanges = DbContext.PalletLocations.Any(x => !x.IsDeleted && allPallets.Contains(x.PalletId));

                return _hasLocationChanges;
            }
        }

        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                if (!_isUDCDecimalNumberVisible.HasValue)
                {
                    // Read once from application settings; later changes to the setting do not
                    // affect this instance.
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                }

                return _isUDCDecimalNumberVisible.Value;
            }
        }

        #endregion

        #region Constructor(s)

        public PalletViewViewModel(IEditableListViewModel<PalletModel, Pallet> editableListViewModel, PalletModel model) : base(editableListViewModel, model)
        {
            // Unlike the second overload, this one also stores the editable list as the source,
            // besides passing it to the base.
            SourceEditableListViewModel = editableListViewModel;
            Model = model;

            WindowActions = new PalletViewWindowActions
            {
                DataContext = this
            };
        }

        /// <summary>
        /// The editable list is optional here and is not stored in SourceEditableListViewModel.
        /// </summary>
        public PalletViewViewModel(PalletModel model, IEditableListViewModel<PalletModel, Pallet> editableListViewModel = null) : base(editableListViewModel, model)
        {
            Model = model;

            WindowActions = new PalletViewWindowActions
            {
                DataContext = this
            };
        }

        public PalletViewViewModel(IViewListViewModel<PalletModel, Pallet> viewListViewModel, PalletModel model) : base(viewListViewModel, model)
        {
            // Read-only list variant: the view list, not an editable one, is kept as the source.
            SourceViewListViewModel = viewListViewModel;
            Model = model;

            WindowActions = new PalletViewWindowActions
            {
                DataContext = this
            };
        }

        #endregion

        public override void OnWindowSet()
        {
            // Reading the property here also creates the child view model if nothing has touched
            // it yet.
            PalletJoinViewModel.Window = Window;
        }

        public override void Close()
        {
            CloseDialog();
        }

        public override bool CanExport()
        {
            return true;
        }

        public override async Task Export()
        {
            // Casts the window to MetroWindow because the static overload needs it to show the
            // label-type dialog.
            await Export(Model.Entity.Id, (MetroWindow)Window);
        }

        /// <summary>
        /// Picks one of three paths by product group: external label printing writes a sync log
        /// entry, a connected group allowed to print labels sends a ZEBRA print request, and
        /// anything else renders a PDF and opens it. After the chosen path, the pallet is flagged
        /// HasBeenPrinted and saved.
        /// </summary>
        public static async Task Export(int palletId, MetroWindow window = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets the Product.ProductGroup chain below load on demand from this
                // short-lived context.
                dbContext.Configuration.LazyLoadingEnabled = true;

                var palletModel = new PalletModel(palletId, dbContext);

                if (palletModel.Product.ProductGroup.IsExternalLabelPrinting)
                {
                    var drDataType = DrDataTransferClass.PalletPrint;

                    // With no window no dialog appears, and the plain PalletPrint type is kept.
                    if (window != null)
                    {
                        var settings = new MetroDialogSettings { AffirmativeButtonText = @"Pdf", NegativeButtonText = Resources.Default_Tooltips_Print_Text };

                        var result = await DialogManager.ShowMessageAsync(window, Resources.Entities_BomDetail_Properties_LabelType_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

                        // Affirmative is the Pdf button; pressing the print button keeps
                        // PalletPrint.
                        if (result == MessageDialogResult.Affirmative)
                            drDataType = DrDataTransferClass.PalletPrintPdf;
                    }

                    // No printing happens here; this path only records the log entry and shows a
                    // success notice.
                    SyncDataLog.Write(dbContext, drDataType, palletId);

                    NotificationAlertManager.Send(
                        App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"),
                        string.Empty,
                        NotificationType.Success
                        );
                }
                else if (BaseHelper.IsConnected && BaseHelper.CanPrintLabel(palletModel.Product.ProductGroup.Code))
                {
                    // Reached only when the group is not external, the connection is up and the
                    // group code allows label printing; the request carries the current user's id
                    // and the pallet id.
                    DynaConnectivityHelper.Request(dbContext, AuthenticationHelper.CurrentUser.Id, "ZEBRA#PrintLabelSingle", palletId);

                    NotificationAlertManager.Send(
                        App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"),
                        string.Empty,
                        NotificationType.Success
                    );
                }
                else
                {
                    List<string> files = new List<string>();

                    var exporter = new PdfExporter<ProductTransactionRowPallet>();
                    // When the customized-code check is true, the single row model is wrapped in a
                    // list of lists, for example [[row]], instead of being assigned directly.
                    if (Components.CustomizedCode.IsSaeco())
                    {
                        var dataSource = new List<List<DynaInboundProductTransactionRowPalletModel>>
                        {
                            new List<DynaInboundProductTransactionRowPalletModel>()
                        };
                        dataSource.First().Add(palletModel.ProductTransactionRowPalletModel);
                        exporter.DataSource = dataSource;
                    }
                    else
                    {
                        exporter.DataSource = palletModel.ProductTransactionRowPalletModel;
                    }

                    var progress = new Progress<int>();
                    // The PDF layout is chosen from the row's production order row id and product
                    // id; the returned value is a file path, which Process.Start opens with its
                    // default program.
                    var result = await ERP.Domain.Components.Exporter.Exporter.ExportTask(exporter, Components.CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(palletModel.ProductTransactionRowPalletModel.Entity.ProductTransactionRow.ProductionOrderRowId, palletModel.ProductTransactionRowPalletModel.Entity.ProductTransactionRow.ProductId), null, null, progress, false, true);

                    files.Add(result);

                    System.Diagnostics.Process.Start(result);
                }

                // Loads the pallet again through this context so the flag is saved here; First
                // throws if the id does not exist.
                dbContext.Pallets.First(x => x.Id == palletId).HasBeenPrinted = true;

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Loads the current pallet only if it is neither deleted nor downloaded, with its
        /// transaction type and product group eagerly included. For a suspended row on a
        /// transformation transaction it asks for confirmation, then confirms through
        /// TransformationHelpers using this same local context.
        /// </summary>
        private async Task ManageSuspended()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallets = await dbContext.Pallets.Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType).Include(x => x.Product.ProductGroup.Material).Where(x => x.Id == Model.Entity.Id && !x.IsDeleted && !x.HasBeenDownloaded).ToListAsync();

                foreach (var pallet in pallets)
                {
                    if (pallet.InboundProductTransactionRow.IsSuspended)
                    {
                        if (pallet.InboundProductTransactionRow.ProductTransaction.TransactionType.TreatmentId != DynaTransactionTypeModel.TransformationTreatmentId)
                        {
                            // A suspended row whose treatment is not transformation ends the
                            // method at once, with no dialog.
                            return;
                        }

                        // Cancelling the dialog counts as No, so nothing is confirmed.
                        var settings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var result = await DialogManager.ShowMessageAsync((MetroWindow)Window, App.Resources.GetByKey("Dialogs.AreYouSure.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

                        if (result == MessageDialogResult.Affirmative)
                        {
                            var isSuccess = await TransformationHelpers.ConfirmPallet(pallet, dbContext);

                            if (!isSuccess)
                            {
                                // On failure the in-memory suspended flag is left unchanged.
                                return;
                            }

                            // Clears the flag on the window's own model, whose entity comes from
                            // the inherited context rather than the local one used for the
                            // confirmation.
                            Model.Entity.InboundProductTransactionRow.IsSuspended = false;
                        }
                    }
                }
            }
        }

        private bool CanViewLocationHistory()
        {
            // Null or false disables the command; the first call runs the location query.
            return HasLocationChanges != null && (bool)HasLocationChanges;
        }

        private async Task ViewLocationHistory()
        {
            // A new join view model with IsAdvanced set is built for the history window, separate
            // from the cached PalletJoinViewModel.
            var palletJoinViewModel = new PalletJoinViewModel(Model, DbContext, Window) { IsAdvanced = true };
            var palletLocationHistory = new Child(new PalletLocationHistory { DataContext = palletJoinViewModel, })
            {
                // Opens maximized with manual sizing, so the content does not set the window size.
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(palletLocationHistory, "PalletView.PalletLocationHistory.Label");
        }
    }
}
