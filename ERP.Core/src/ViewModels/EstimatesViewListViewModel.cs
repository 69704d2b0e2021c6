/*
 * Drives the estimates list screen. It builds the add options for the installed factory type,
 * opens estimate builder, view or hub windows, and gates deletion, duplication and quote actions
 * on database checks. Commands and child view models are created lazily on first access.
 * OnValidationTickElapsed refreshes the quote and delete commands so their enabled state follows
 * the current selection. The quote actions wrap one or more estimates in a
 * QuotesManagementViewModel and either run it at once ("Create") or show it in a dialog; both
 * paths reset the two context fields and call BuildList to reload the list. Several paths branch
 * on CustomizedCode.IsBeta and open hub windows instead of the builder or view windows.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.DynaEstimates.CasesLightEstimates;
using ERP.Core.UserControls.DynaEstimates.QuotesManagement;
using ERP.Core.UserControls.DynaEstimates.SheetsLightEstimates;
using ERP.Core.UserControls.Estimates;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.EstimatesViews;
using ERP.Core.ViewModels.QuotesView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Estimates;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;
using ERP.Domain.Components;
using ERP.Core.UserControls.ApplicationFunctionalities;
using EstimateHub = ERP.Core.UserControls.Estimates.EstimateHub;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe EstimatesViewListViewModel che estende
    /// <see cref="BaseViewListViewModel{EstimateItem}"/> per gestire la visualizzazione
    /// e la gestione delle liste di oggetti EstimateItem.
    /// </summary>
    public class EstimatesViewListViewModel : BaseViewListViewModel<EstimateItem>
    {
        #region Variables

        //--------------------------------------------------------------------------------------------
        //                                         Variables
        //--------------------------------------------------------------------------------------------
        private DelegateCommand _createMultiEstimateQuoteCommand;
        /// <summary>
        /// Like the other command fields, this stays null until its property is first read; the
        /// property then builds the command and caches it here.
        /// </summary>
        private DelegateCommand _manageQuotesCommand;
        private DelegateCommand _openEstimateNotesSummaryCommand;
        /// <summary>
        /// Cached result of GetAddTypes(false), filled on the first read of AddTypes.
        /// </summary>
        private List<AddType> _addTypes;
        private UserControl _editableListSelectableActions;
        /// <summary>
        /// Backing field for FilterViewModel, created on the first read of that property.
        /// </summary>
        public EstimatesViewFilterViewModel _estimatesViewFilterViewModel;

        #endregion


        #region Properties

        //--------------------------------------------------------------------------------------------
        //                                        Properties
        //--------------------------------------------------------------------------------------------

        public DelegateCommand CreateMultiEstimateQuoteCommand => _createMultiEstimateQuoteCommand ?? (_createMultiEstimateQuoteCommand = new DelegateCommand(param =>
        {
            // The command parameter is cast to List<object>, and CreateMultiEstimateQuote reads
            // its first element as the action text; any other parameter type becomes null.
            CreateMultiEstimateQuote(param as List<object>);
        }, param =>
        {
            // The can-execute check ignores the parameter and looks only at the selected items in
            // ItemsCollection.
            return CanCreateMultiEstimateQuote();
        }));

        /// <summary>
        /// The parameter is expected to be a list where element 0 is the action text and element 1
        /// is the EstimateItem to act on.
        /// </summary>
        public DelegateCommand ManageQuotesCommand => _manageQuotesCommand ?? (_manageQuotesCommand = new DelegateCommand(param =>
        {
            ManageQuotes(param as List<object>);
        }, param =>
        {
            return CanManageQuotes(param as List<object>);
        }));
        public DelegateCommand OpenEstimateNotesSummaryCommand => _openEstimateNotesSummaryCommand ?? (_openEstimateNotesSummaryCommand = new DelegateCommand(param =>
        {
            // The cast unboxes, so the command parameter must be a boxed int holding the estimate
            // id.
            OpenEstimateNotesSummary((int)param);
        }));

        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    // Passing false keeps the "CasesOpen" entry for installations that offer case
                    // estimates.
                    _addTypes = GetAddTypes(false);
                }
                return _addTypes;
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new EstimatesEditableListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
        }

        /// <summary>
        /// Builds the add menu entries from the installation type; the tag strings are the values
        /// that Add switches on. For example, an integrated factory gets CasesAdd, CasesOpen and
        /// SheetsAdd, a box factory gets CasesAdd and CasesOpen, and a sheets-only factory gets
        /// just SheetsAdd.
        /// </summary>
        public static List<AddType> GetAddTypes(bool ignoreCasesOpen)
        {
            var list = new List<AddType>();
            if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsBagsFactory() || InstallationUtils.IsFoldingCartonFactory())
            {
                list.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.CasesLightEstimate.Text"), "CasesAdd", PackIconKind.CubeOutline));
                // Callers that pass true get only the light case entry, without the entry that
                // starts from an existing bom.
                if (!ignoreCasesOpen)
                {
                    list.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.CasesEstimate.Text"), "CasesOpen", PackIconKind.CubeScan));
                }
            }
            // An integrated factory passes both checks, so it gets both the case entries and the
            // sheet entry.
            if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
            {
                list.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SheetsLightEstimate.Text"), "SheetsAdd", PackIconKind.ContentCopy));
            }
            return list;
        }

        public override BaseViewFilterViewModel<EstimateItem> FilterViewModel
        {
            get
            {
                if (_estimatesViewFilterViewModel == null)
                {
                    // The filter view model is handed BuildList as a delegate, which links it to
                    // the list reload.
                    _estimatesViewFilterViewModel = new EstimatesViewFilterViewModel(BuildList);
                }
                return _estimatesViewFilterViewModel;
            }
        }
        #endregion


        #region Constructors

        //--------------------------------------------------------------------------------------------
        //                                        Constructors
        //--------------------------------------------------------------------------------------------


        /// <summary>
        /// Costruttore di EstimatesViewListViewModel che inizializza il modello vista esportazione visualizzazione
        /// e la lista degli oggetti
        /// </summary>
        public EstimatesViewListViewModel()
        {
            // The export view model is given the same ItemsCollection instance that the list
            // shows.
            BaseViewExportViewModel = new EstimatesViewExportViewModel(ItemsCollection, _estimatesViewFilterViewModel);
            IsDuplicationEnabled = true;
            // Loads the items as soon as the view model is constructed.
            BuildList();
        }
        #endregion


        #region Methods

        /// <summary>
        /// Metodo per gestire l'evento di scadenza del timer di validazione
        /// </summary>
        /// <returns>Task</returns>
        public override Task OnValidationTickElapsed()
        {
            // Selection changes do not raise can-execute on their own, so the tick re-queries
            // these commands to enable or disable their buttons.
            DeleteCommand.RaiseCanExecuteChanged();
            ManageQuotesCommand.RaiseCanExecuteChanged();
            CreateMultiEstimateQuoteCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Verifica se è possibile eliminare il preventivo specificato.
        /// </summary>
        /// <param name="id">L'ID del preventivo</param>
        /// <returns>True se è possibile eliminarlo, altrimenti false.</returns>
        public override bool CanDelete(int? id)
        {
            // Besides the base rules, an estimate can be deleted only when no non-deleted quote
            // row, sales order row or production order row references it.
            if (base.CanDelete(id))
            {
                var existQuote = DbContext.QuoteRows.Any(x => x.EstimateId == id && !x.IsDeleted);
                var existSalesOrder = DbContext.SalesOrderRows.Any(x => x.EstimateId == id && !x.IsDeleted);
                var existProductionOrder = DbContext.ProductionOrderRows.Any(x => x.EstimateId == id && !x.IsDeleted);
                return !existQuote && !existSalesOrder && !existProductionOrder;
            }
            return false;
        }
        /// <summary>
        /// Aggiunge un nuovo preventivo.
        /// </summary>
        /// <param name="param">Il tipo di preventivo da aggiungere.</param>
        public override async void Add(object param)
        {
            if (param == null)
            {
                // With no parameter, the factory type setting decides: "sheetsfactory" opens the
                // sheet light builder, and any other value opens the case light builder.
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ? "SheetsAdd" : "CasesAdd";
            }

            EstimatesBuilderWindow addWindow = null;

            switch (param.ToString())
            {
                case "CasesAdd":
                    addWindow = new EstimatesBuilderWindow(new CasesLightEstimates());
                    break;

                case "SheetsAdd":
                    addWindow = new EstimatesBuilderWindow(new SheetsLightEstimates());
                    break;

                // Starts from an existing bom chosen through a search dialog instead of a blank
                // light estimate.
                case "CasesOpen":
                    using (var bomsSearchListViewModel = new BomsDynaSearchListViewModel(Window))
                    {
                        // Sheet boms are filtered out of the search, so only non-sheet boms can be
                        // picked here.
                        bomsSearchListViewModel.DefaultWhereExpressions.Add(x => x.Type != (int)BomType.SHEET);

                        var selectedId = await bomsSearchListViewModel.SelectItem();
                        // A null or zero id means nothing was picked, so the method returns
                        // without opening a window.
                        if (selectedId.IsNullOrZero())
                        {
                            return;
                        }

                        if (CustomizedCode.IsBeta)
                        {
                            // In the beta path, the bom is loaded with the estimate helper's
                            // includes and its entity goes to EstimateHub; the model is disposed
                            // when the using block ends, after the window is opened.
                            using (var bom = new BomModel(selectedId, DbContext, EstimateHelper.DefaultIncludes))
                            {
                                WindowsManager.OpenWindow(new Child(new EstimateHub(bom.Entity))
                                {
                                    WindowState = WindowState.Maximized,
                                    SizeToContent = SizeToContent.Manual
                                }, "Preventivo Veloce");
                                return;
                            }
                        }
                        // Outside the beta path, the BomModel is built with its own default
                        // includes and passed to the builder outside any using block.
                        addWindow = new EstimatesBuilderWindow(new EstimatesBuilder(new BomModel(selectedId, DbContext, BomModel.DefaultIncludes)));
                    }
                    break;
            }

            // Every add window opens maximized with manual sizing.
            addWindow.WindowState = WindowState.Maximized;
            addWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(addWindow, "Preventivo Veloce");
        }

        /// <summary>
        /// Static counterpart of Add that handles only the two light builders and returns the
        /// configured window without opening it, leaving the caller to decide how to show it.
        /// </summary>
        public static EstimatesBuilderWindow GetAddWindow(object param)
        {
            if (param == null)
            {
                // Uses the same default as Add: "sheetsfactory" maps to SheetsAdd and any other
                // value maps to CasesAdd.
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ? "SheetsAdd" : "CasesAdd";
            }

            EstimatesBuilderWindow addWindow = null;

            switch (param.ToString())
            {
                case "CasesAdd":
                    addWindow = new EstimatesBuilderWindow(new CasesLightEstimates());
                    break;

                case "SheetsAdd":
                    addWindow = new EstimatesBuilderWindow(new SheetsLightEstimates());
                    break;
            }

            addWindow.WindowState = WindowState.Maximized;
            addWindow.SizeToContent = SizeToContent.Manual;

            return addWindow;
        }

        /// <summary>
        /// Esegue l'azione di modifica sull'oggetto EstimateItem specificato.
        /// </summary>
        /// <param name="EstimateItem">L'oggetto EstimateItem da modificare.</param>
        public override void Edit(EstimateItem EstimateItem)
        {
            // In the beta path, editing goes through the shared OpenEstimate, which chooses
            // between the multi-estimate hub and the single-estimate hub.
            if (CustomizedCode.IsBeta)
            {
                OpenEstimate(EstimateItem, EstimateEditMode.Estimate);
                return;
            }

            // Outside the beta path, the estimate opens in a maximized view window shown as a
            // dialog owned by this list's Window.
            var window = new ViewWindow(new EstimateView(EstimateItem.Id, null), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Estimates_EstimateView_Title_Label);
        }

        /// <summary>
        /// Esegue un'azione di 'undock' (sgancia l'elemento dalla vista corrente) e apre una nuova finestra contenente la lista di preventivi.
        /// </summary>
        /// <param name="param">Parametro opzionale passato al metodo.</param>
        public override void Undock(object param)
        {
            // Opens a new list control in its own maximized child window, wrapped by the content
            // presenter template.
            var window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new EstimatesViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Estimates.Text");
        }
        /// <summary>
        /// Elimina un preventivo specificato.
        /// </summary>
        /// <param name="id">L'ID del preventivo da eliminare</param>
        /// <returns>True se l'operazione ha avuto successo, altrimenti false</returns>
        public override bool Delete(int id)
        {
            // In the beta path, deletion is handed entirely to EstimateManagementHelper, and the
            // contexts are not reset here.
            if (CustomizedCode.IsBeta)
            {
                return EstimateManagementHelper.Delete(id);
            }
            // The estimate is loaded through the list's DbContext and deletes itself through the
            // same context.
            using (var estimate = new EstimateModel(id, DbContext))
            {
                var result = estimate.Delete(DbContext);
                if (result)
                {
                    // On success, both context fields are reset to null, the same reset the quote
                    // paths perform before they reload the list.
                    DbContext = null;
                    ViewsDbContext = null;
                }
                return result;
            }
        }
        public static void OpenEstimate(EstimateItem estimateItem, EstimateEditMode estimateEditMode)
        {
            // A bom type of 3 opens the multi-estimate hub; any other value opens the
            // single-estimate hub. Both hubs open maximized.
            if (estimateItem.BomType == 3)
            {
                WindowsManager.OpenWindow(new Child(new MultiEstimateHub(estimateItem.Id, estimateEditMode))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, Properties.Resources.Estimates_EstimateView_Title_Label);
                return;
            }
            WindowsManager.OpenWindow(new Child(new EstimateHub(estimateItem.Id, estimateEditMode))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, Properties.Resources.Estimates_EstimateView_Title_Label);
        }
        
        /// <summary>
        /// Overload for callers that have only an id; it looks up the bom type with a short-lived
        /// context, which is disposed after the window opens.
        /// </summary>
        public static void OpenEstimate(int estimateId, EstimateEditMode estimateEditMode)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // When no estimate matches, FirstOrDefault returns the default value, which is not
                // 3, so the single-estimate hub is opened.
                var bomType = dbContext.Estimates.Where(x => x.Id == estimateId).Select(x => x.Bom.Type).FirstOrDefault();
                if (bomType == 3)
                {
                    WindowsManager.OpenWindow(new Child(new MultiEstimateHub(estimateId, estimateEditMode))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    }, Properties.Resources.Estimates_EstimateView_Title_Label);
                    return;
                }
                WindowsManager.OpenWindow(new Child(new EstimateHub(estimateId, estimateEditMode))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, Properties.Resources.Estimates_EstimateView_Title_Label);
            }
        }

        /// <summary>
        /// The rules are: at least one selected item, one shared customer, one shared series, and
        /// for each item a bom status that allows quotes and no existing quote or order rows. For
        /// example, two selected estimates of the same customer and series return false if one of
        /// them already has a non-deleted quote row.
        /// </summary>
        private bool CanCreateMultiEstimateQuote()
        {
            // The Where is deferred, so each Any, First, All and foreach below re-reads the
            // IsSelected flags of the collection.
            var selectedItems = ItemsCollection.Where(x => x.IsSelected);

            if (!selectedItems.Any())
            {
                return false;
            }

            var firstCustomerId = selectedItems.First().CustomerId;
            var allSameCustomer = selectedItems.All(x => x.CustomerId == firstCustomerId);
            if (!allSameCustomer)
            {
                return false;
            }
            var firstSeriesId = selectedItems.First().SeriesId;
            var allSameOrderSeries = selectedItems.All(x => x.SeriesId == firstSeriesId);
            if (!allSameOrderSeries)
            {
                return false;
            }
            // The checks use their own context, separate from the list's DbContext, and it is
            // disposed when the method returns.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var estimateItem in selectedItems)
                {
                    // If a bom has no details row, FirstOrDefault returns the default status id,
                    // and CanCreateQuote then decides for that value.
                    var bomStatus = dbContext.BomDetails.Where(x => x.BomId == estimateItem.BomId).Select(x => x.BomStatusId).FirstOrDefault();
                    // Only estimates whose bom status allows a quote are checked for existing
                    // quotes or orders; an estimate with any other status disables the command.
                    if (BomStatusModel.CanCreateQuote(bomStatus))
                    {
                        var existQuote = dbContext.QuoteRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                        var existSalesOrder = dbContext.SalesOrderRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                        var existProductionOrder = dbContext.ProductionOrderRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                        if (existQuote || existSalesOrder || existProductionOrder)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Turns the current selection into one quote action: the "Create" action runs it at once,
        /// and any other action opens the management dialog.
        /// </summary>
        private void CreateMultiEstimateQuote(List<object> args)
        {
            // If CheckCanAdd returns false, nothing is built or opened.
            if (!QuotesViewListViewModel.CheckCanAdd())
            {
                return;
            }

            var selectedItems = ItemsCollection.Where(x => x.IsSelected);

            // Element 0 of the command parameter holds the action text that chooses between
            // immediate creation and the dialog.
            var param = args[0].ToString();

            var estimateModelToUse = new List<EstimateModel>();

            foreach (var estimateItem in selectedItems)
            {
                // Each selected estimate is loaded through the list's DbContext with the estimate
                // default includes.
                using (var estimate = new EstimateModel(estimateItem.Id, DbContext, EstimateModel.DefaultIncludes))
                {
                    estimateModelToUse.Add(estimate);
                }
            }

            // Any action text other than exactly "Create" is treated as a modification, so it goes
            // to the dialog path.
            var isModify = param != "Create";
            var currentViewModel = new QuotesManagementViewModel(estimateModelToUse, isModify);
            // Here the view model gets ManageAll, whereas ManageQuotes sets ToManage on its single
            // model instead.
            currentViewModel.ManageAll = true;
            if (!isModify)
            {
                // The create path runs Manage directly, disposes the view model, then resets the
                // contexts and rebuilds the list.
                currentViewModel.Manage();
                currentViewModel.Dispose();
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
                return;
            }
            var window = new Child(new QuotesManagement
            {
                DataContext = currentViewModel
            });

            // The dialog has a fixed 500 by 500 size, has no maximize button and opens centred in
            // normal state.
            window.SetStaticDimensions(500, 500);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            var title = param.ToString() == "Create" ? Properties.Resources.Entities_Estimate_Properties_CreateQuote_Label : Properties.Resources.Entities_Estimate_Properties_AddToQuote_Label;

            // The callback runs after the dialog and reloads the list from reset contexts, so
            // changes made in the dialog appear.
            WindowsManager.OpenWindowDialog(window, Window, title, () =>
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            });
        }

        private bool CanManageQuotes(List<object> args)
        {
            // The check returns false when there is no parameter list or no item in element 1.
            if (args == null || args[1] == null)
            {
                return false;
            }
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // For a single item, this repeats the per-estimate checks of
                // CanCreateMultiEstimateQuote: the bom status must allow quotes, and there must be
                // no non-deleted quote, sales order or production order row.
                var estimateItem = args[1] as EstimateItem;
                var bomStatus = dbContext.BomDetails.Where(x => x.BomId == estimateItem.BomId).Select(x => x.BomStatusId).FirstOrDefault();
                if (BomStatusModel.CanCreateQuote(bomStatus))
                {
                    var existQuote = dbContext.QuoteRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                    var existSalesOrder = dbContext.SalesOrderRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                    var existProductionOrder = dbContext.ProductionOrderRows.Any(x => x.EstimateId == estimateItem.Id && !x.IsDeleted);
                    return !existQuote && !existSalesOrder && !existProductionOrder;
                }
            }
            // Reached when the bom status does not allow a quote.
            return false;
        }

        private void OpenEstimateNotesSummary(int id)
        {
            // The notes control gets the estimate entity and the list's DbContext, and opens in an
            // 800 by 800 non-modal child window.
            using (var estimate = new EstimateModel(id, DbContext, EstimateModel.DefaultIncludes))
            {
                var control = new EstimateNotesSummary(estimate.Entity, DbContext)
                {
                    Width = 800,
                    Height = 800
                };
                var childWindow = new Child(control);
                WindowsManager.OpenWindow(childWindow, "Entities.Estimates.Properties.NotesSummary.Label");
            }
        }
        /// <summary>
        /// Single-estimate version of CreateMultiEstimateQuote; it reads the estimate from element
        /// 1 and the action text from element 0.
        /// </summary>
        private void ManageQuotes(List<object> args)
        {
            if (!QuotesViewListViewModel.CheckCanAdd())
            {
                return;
            }

            var estimateItem = args[1] as EstimateItem;

            var param = args[0].ToString();
            // The estimate model is disposed at the end of this block, including the dialog path,
            // where the window keeps the view model that wraps it.
            using (var estimateModel = new EstimateModel(estimateItem.Id, DbContext, EstimateModel.DefaultIncludes))
            {
                var isModify = param != "Create";
                var currentViewModel = new QuotesManagementViewModel(new List<EstimateModel>
                    {
                        estimateModel
                    },isModify);
                // Marks the only estimate in the view model for management.
                currentViewModel.EstimateModels.First().ToManage = true;
                // "Create" runs Manage at once, disposes the view model, then resets the contexts
                // and rebuilds the list without showing a window.
                if (!isModify)
                {
                    currentViewModel.Manage();
                    currentViewModel.Dispose();
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                    return;
                }
                var window = new Child(new QuotesManagement
                {
                    DataContext = currentViewModel
                });

                window.SetStaticDimensions(500, 500);
                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Normal;

                var title = param.ToString() == "Create" ? Properties.Resources.Entities_Estimate_Properties_CreateQuote_Label : Properties.Resources.Entities_Estimate_Properties_AddToQuote_Label;

                WindowsManager.OpenWindowDialog(window, Window, title, () =>
                {
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                });
            }
        }

        public override bool CanDuplicate(int? id)
        {
            // A null or zero id can never be duplicated, whatever the base check allows.
            return base.CanDuplicate(id) && !id.IsNullOrZero();
        }

        /// <summary>
        /// Copies an estimate, its details, and its child estimates with their details as new rows,
        /// then opens the copy for editing. For example, an estimate with two details and one child
        /// with one detail saves five new rows.
        /// </summary>
        public override void Duplicate(int id)
        {
            var multiEstimate = false;
            // AsNoTracking returns entities the context is not tracking, so they can be re-added
            // as new rows; First throws if no estimate has this id.
            var estimate = DbContext.Estimates.Include(nameof(Estimate.EstimateDetails)).Include($"{nameof(Estimate.ChildrenEstimates)}.{nameof(Estimate.EstimateDetails)}").AsNoTracking().Where(x => x.Id == id).First();
            // Zeroing the keys makes the database assign new ids on insert, so the source rows
            // stay unchanged.
            estimate.Id = 0;
            foreach (var detail in estimate.EstimateDetails)
            {
                detail.Id = 0;
                detail.EstimateId = 0;
            }
            if (estimate.ChildrenEstimates != null && estimate.ChildrenEstimates.Any())
            {
                // Having children marks the copy as a multi estimate, which later selects the
                // multi-estimate hub.
                multiEstimate = true;
                foreach (var child in estimate.ChildrenEstimates)
                {
                    child.Id = 0;
                    // The parent key is zeroed, and the child stays linked to the copy through the
                    // ChildrenEstimates collection, so the save links it to the new parent's
                    // generated id.
                    child.FatherEstimateId = 0;
                    foreach (var detail in child.EstimateDetails)
                    {
                        detail.Id = 0;
                        detail.EstimateId = 0;
                    }
                }
            }
            DbContext.Estimates.Add(estimate);
            // SaveChanges returns the number of rows written, so no written row is treated as a
            // failure; with children or details the save writes more than one row.
            if (((System.Data.Entity.DbContext)DbContext).SaveChanges() < 1)
            {
                NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                return;
            }
            // After the save, estimate.Id holds the key generated for the copy, and that key is
            // the id each window below opens.
            if (CustomizedCode.IsBeta)
            {
                if (multiEstimate)
                {
                    WindowsManager.OpenWindow(new Child(new MultiEstimateHub(estimate.Id, EstimateEditMode.Estimate))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    }, Properties.Resources.Estimates_EstimateView_Title_Label);
                    return;
                }
                WindowsManager.OpenWindow(new Child(new EstimateHub(estimate.Id, EstimateEditMode.Estimate))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, Properties.Resources.Estimates_EstimateView_Title_Label);
                return;
            }
            // Outside the beta path, the copy opens in the estimate edit builder, maximized with
            // manual sizing.
            var addWindow = new EstimatesBuilderWindow(new EstimateEdit(estimate.Id, null));
            addWindow.WindowState = WindowState.Maximized;
            addWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(addWindow, "Preventivo Veloce");
        }

        #endregion
    }
}
