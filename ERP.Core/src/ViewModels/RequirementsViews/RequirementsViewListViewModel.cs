/*
 * Drives a requirements list whose rows, page size and filter counts depend on one of three list
 * types fixed at construction. It turns the user's row selection into purchase orders, purchase
 * quotes, reservations, production orders, rejections and supplier changes. The bulk commands read
 * the selection live from ItemsCollection through each item's IsSelected flag, and
 * OnValidationTickElapsed re-raises their CanExecute so the buttons follow it. After a database
 * change, most actions clear DbContext and ViewsDbContext and call BuildList, and windows opened
 * for created documents repeat that reset when they close. The constructor sets the list type and
 * where expressions before its first BuildList.
 */
using DocumentFormat.OpenXml.Math;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Core.UserControls.Qualities;
using ERP.Core.UserControls.Requirements;
using ERP.Core.UserControls.RequirementsView;
using ERP.Core.ViewModels.Orders;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.RequirementsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Customers;
using System.Text;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using DynaConnect.Output;
using System.Configuration;
using ERP.Domain.Helpers;
using System.Threading.Tasks;
using System.Threading;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.Requirements;
using TomsToolbox.Essentials;
using System.Windows.Documents;

namespace ERP.Core.ViewModels.RequirementsViews
{
    /// <summary>
    /// Holds the list for one requirement list type together with the commands that act on its
    /// rows. No separate selection list is kept: the selection is the set of items in
    /// ItemsCollection whose IsSelected is true at the moment a command or a CanExecute check runs.
    /// </summary>
    public class RequirementsViewListViewModel : BaseViewListViewModel<RequirementItem>
    {
        /// <summary>
        /// Null until FilterViewModel is first read. OnBuildListCompleted and the constructor read
        /// this field directly instead of going through the property.
        /// </summary>
        public RequirementsViewFilterViewModel _requirementsViewFilterViewModel;
        /// <summary>
        /// Each command field is filled on first access of its property and then reused. This keeps
        /// the instance the view bound to the same one that OnValidationTickElapsed calls
        /// RaiseCanExecuteChanged on.
        /// </summary>
        DelegateCommand _queuePurchaseOrdersCommand;
        DelegateCommand _loadStockCorrugatedSheetInfosCommand;
        DelegateCommand _createPurchaseOrdersCommand;
        DelegateCommand _queuePurchaseQuotesCommand;
        DelegateCommand _createPurchaseQuotesCommand;
        DelegateCommand _createReservationsCommand;
        DelegateCommand _rejectRequestsCommand;
        DelegateCommand _viewBomCommand;
        DelegateCommand _viewOrderCommand;
        DelegateCommand _assignSupplierCommand;
        DelegateCommand _recalculateSuppliersCommand;
        DelegateCommand _comparePricesCommand;
        DelegateCommand _createProductionOrderRowCommand;
        DelegateCommand _priceSelectionCommand;

        /// <summary>
        /// Filled once by EditableListSelectableActions and returned on every later read.
        /// </summary>
        UserControl _editableListSelectableActions;


        /// <summary>
        /// Created on first read and cached in the public field, so later reads return the same
        /// filter object. It is given BuildList, the list type, the product type list and the
        /// optional grouping callback.
        /// </summary>
        public override BaseViewFilterViewModel<RequirementItem> FilterViewModel
        {
            get
            {
                if (_requirementsViewFilterViewModel == null)
                {
                    _requirementsViewFilterViewModel = new RequirementsViewFilterViewModel(BuildList, _requirementListTypeEnum, _productTypes, UpdateGrouping);
                }
                return _requirementsViewFilterViewModel;
            }
        }


        /// <summary>
        /// Recounts product groups, and for the Carton list also flute definitions, on a background
        /// task. The counts are taken from the loaded items before the base completion runs.
        /// </summary>
        public async override Task OnBuildListCompleted(IQueryable<RequirementItem> usedQuery,
            CancellationToken currentCancellationToken)
        {
            await Task.Run(() =>
            {
                // Groups the product group id of every loaded row by value. For example, ids 4, 4
                // and 7 give a group for 4 holding two entries and a group for 7 holding one.
                var productGroupIds = ItemsCollection.Select(x => x.ProductProductGroupId).GroupBy(x => x).ToList();

                // Goes through the field rather than FilterViewModel, so this line needs the
                // filter to have been created by an earlier read of the property.
                _requirementsViewFilterViewModel.ProductGroupSelectionViewModel.UpdateCount(productGroupIds);

                // Only the Carton list refreshes flute counts. The other lists leave the flute
                // selection as it was.
                if (_requirementListTypeEnum == RequirementListTypeEnum.Carton)
                {
                   // Items without a flute definition are left out of the flute counts.
                   var fluteDefinitions = ItemsCollection.Where(x => x.FluteDefinitionId != null).Select(x => x.FluteDefinitionId.Value).GroupBy(x => x).ToList();
                   _requirementsViewFilterViewModel.FluteDefinitionSelectionViewModel.UpdateCount(fluteDefinitions); 
                }
                
            });

            await base.OnBuildListCompleted(usedQuery, currentCancellationToken);
        }


        #region Commands
        /// <summary>
        /// The command parameter is ignored. Both the action and its CanExecute work on the current
        /// selection in ItemsCollection.
        /// </summary>
        public DelegateCommand QueuePurchaseOrdersCommand
        {
            get
            {
                if (_queuePurchaseOrdersCommand == null)
                {
                    _queuePurchaseOrdersCommand = new DelegateCommand(param =>
                    {
                        QueuePurchaseOrders();
                    }, param => CanQueuePurchaseOrders());
                }
                return _queuePurchaseOrdersCommand;
            }
        }

        /// <summary>
        /// The parameter is cast directly, so it must be a RequirementItem or null. A null
        /// parameter gives false from CanLoadStockCorrugatedSheetInfos, and any other type makes
        /// the cast throw.
        /// </summary>
        public DelegateCommand LoadStockCorrugatedSheetInfosCommand
        {
            get
            {
                if (_loadStockCorrugatedSheetInfosCommand == null)
                {
                    _loadStockCorrugatedSheetInfosCommand = new DelegateCommand(param =>
                    {
                        LoadStockCorrugatedSheetInfos((RequirementItem) param);
                    }, param => CanLoadStockCorrugatedSheetInfos((RequirementItem) param));
                }

                return _loadStockCorrugatedSheetInfosCommand;
            }
        }

        /// <summary>
        /// The stock sheet lookup is offered only for corrugated-sheet requirements.
        /// </summary>
        bool CanLoadStockCorrugatedSheetInfos(RequirementItem requirementItem)
        {
            if (requirementItem == null) return false;
            
            return requirementItem.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet;
        }

        /// <summary>
        /// Looks up stock corrugated sheets for one requirement, at most once. The result stays on
        /// the item.
        /// </summary>
        async void LoadStockCorrugatedSheetInfos(RequirementItem requirementItem)
        {
            // A non-null result means the lookup already ran or is running, so it is never
            // repeated.
            if (requirementItem.StockCorrugatedSheetsResults != null) return;
            
            // Setting 0 before the await marks the lookup as started. A second call during the
            // background query then returns at the check above instead of querying again.
            requirementItem.StockCorrugatedSheetsResults = 0;

            // The item keeps the 0 marker until the task finishes. It then receives either the
            // stock product count or the 0 returned for stock-treated products.
            requirementItem.StockCorrugatedSheetsResults = await Task.Run(() =>
            {
                // The query runs on a separate context inside Task.Run, off the UI thread.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var materialTypeId = ProductGroupProductTypes.CorrugatedSheet;
                    // The stock treatment id is read from application settings, so this check
                    // follows whatever id is configured under that key.
                    var productGroupTreatmentId =
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                    // The product is loaded with its group and material so that the type and
                    // treatment test below reads them without another query.
                    var product = context.Products.Include("ProductGroup.Material").Where(x => x.Id == requirementItem.ProductId).FirstOrDefault();
                    // A corrugated-sheet product whose group has the stock treatment reports 0 and
                    // skips the stock search.
                    var isIncorrectTypeAndTreatment = product.ProductGroup.Material.ProductTypeId == materialTypeId && product.ProductGroup.TreatmentId == productGroupTreatmentId;

                    if (isIncorrectTypeAndTreatment)
                    {
                        return 0; 
                    }
                    
                    // Both the requirement model and the stock view model use the context opened
                    // above. The nested usings dispose them, innermost first, before that context
                    // is disposed.
                    using (var requirementModel = new RequirementModel(requirementItem.Id, context))
                    {
                        using (var viewModel = new StockCorrugatedSheetsViewModel(requirementModel, context))
                        {
                            // Only the number of matching stock product ids is kept on the item.
                            // The ids themselves are dropped with the view model.
                            return viewModel.StockProductIds.Count;
                        }
                    }
                }
            });
        }

        bool _canUseStockCorrugatedSheets { get; set; }

        bool CanUseStockCorrugatedSheets()
        {
            return _canUseStockCorrugatedSheets;
        }

        /// <summary>
        /// The parameter is ignored. CanCreatePurchaseOrders decides from the selection alone.
        /// </summary>
        public DelegateCommand CreatePurchaseOrdersCommand
        {
            get
            {
                if (_createPurchaseOrdersCommand == null)
                {
                    _createPurchaseOrdersCommand = new DelegateCommand(param =>
                    {
                        CreatePurchaseOrders();
                    }, param => CanCreatePurchaseOrders());
                }
                return _createPurchaseOrdersCommand;
            }
        }

        /// <summary>
        /// Queues the selection onto an existing quote picked by the user, while
        /// CreatePurchaseQuotesCommand makes new quotes. Both ignore the parameter.
        /// </summary>
        public DelegateCommand QueuePurchaseQuotesCommand
        {
            get
            {
                if (_queuePurchaseQuotesCommand == null)
                {
                    _queuePurchaseQuotesCommand = new DelegateCommand(param =>
                    {
                        QueuePurchaseQuotes();
                    }, param => CanQueuePurchaseQuotes());
                }
                return _queuePurchaseQuotesCommand;
            }
        }

        public DelegateCommand CreatePurchaseQuotesCommand
        {
            get
            {
                if (_createPurchaseQuotesCommand == null)
                {
                    _createPurchaseQuotesCommand = new DelegateCommand(param =>
                    {
                        CreatePurchaseQuotes();
                    }, param => CanCreatePurchaseQuotes());
                }
                return _createPurchaseQuotesCommand;
            }
        }

        /// <summary>
        /// Works on the whole selection, and its CanExecute also checks each selected item's
        /// availability and order link.
        /// </summary>
        public DelegateCommand CreateReservationsCommand
        {
            get
            {
                if (_createReservationsCommand == null)
                {
                    _createReservationsCommand = new DelegateCommand(param =>
                    {
                        CreateReservations();
                    }, param => CanCreateReservations());
                }
                return _createReservationsCommand;
            }
        }

        /// <summary>
        /// No parameter is used. The selected ids are sent to the model in one call.
        /// </summary>
        public DelegateCommand RejectRequestsCommand
        {
            get
            {
                if (_rejectRequestsCommand == null)
                {
                    _rejectRequestsCommand = new DelegateCommand(param =>
                    {
                        RejectRequests();
                    }, param => CanRejectRequests());
                }
                return _rejectRequestsCommand;
            }
        }

        /// <summary>
        /// The as cast turns any parameter that is not a RequirementItem into null, which
        /// CanViewBom rejects. ViewBom therefore runs only for real rows.
        /// </summary>
        public DelegateCommand ViewBomCommand
        {
            get
            {
                if (_viewBomCommand == null)
                {
                    _viewBomCommand = new DelegateCommand(param =>
                    {
                        ViewBom(param as RequirementItem);
                    }, param => CanViewBom(param as RequirementItem));
                }
                return _viewBomCommand;
            }
        }

        /// <summary>
        /// Uses the same as cast pattern as ViewBomCommand, so a parameter that is not a row leaves
        /// the command disabled.
        /// </summary>
        public DelegateCommand ViewOrderCommand
        {
            get
            {
                if (_viewOrderCommand == null)
                {
                    _viewOrderCommand = new DelegateCommand(param =>
                    {
                        ViewOrder(param as RequirementItem);
                    }, param => CanViewOrder(param as RequirementItem));
                }
                return _viewOrderCommand;
            }
        }

        /// <summary>
        /// Parameterless like the other bulk commands. The supplier is chosen later in a search
        /// window, not passed in.
        /// </summary>
        public DelegateCommand AssignSupplierCommand
        {
            get
            {
                if (_assignSupplierCommand == null)
                {
                    _assignSupplierCommand = new DelegateCommand(param =>
                    {
                        AssignSupplier();
                    }, param => CanAssignSupplier());
                }
                return _assignSupplierCommand;
            }
        }

        public DelegateCommand RecalculateSuppliersCommand
        {
            get
            {
                if (_recalculateSuppliersCommand == null)
                {
                    _recalculateSuppliersCommand = new DelegateCommand(param =>
                    {
                        RecalculateSuppliers();
                    }, param => CanRecalculateSuppliers());
                }
                return _recalculateSuppliersCommand;
            }
        }

        /// <summary>
        /// Passes the raw parameter through, because ComparePrices accepts either a single
        /// RequirementItem or a carton grouping string.
        /// </summary>
        public DelegateCommand ComparePricesCommand
        {
            get
            {
                if (_comparePricesCommand == null)
                {
                    _comparePricesCommand = new DelegateCommand(param =>
                    {
                        ComparePrices(param);
                    }, param => CanComparePrices(param));
                }
                return _comparePricesCommand;
            }
        }


        /// <summary>
        /// The parameter is ignored, and the Task returned by CreateProductionOrderRows is not
        /// awaited by the command.
        /// </summary>
        public DelegateCommand CreateProductionOrderRowCommand
        {
            get
            {
                if (_createProductionOrderRowCommand == null)
                {
                    _createProductionOrderRowCommand = new DelegateCommand(param =>
                    {
                        CreateProductionOrderRows();
                    }, param => CanCreateProductionOrderRows());
                }
                return _createProductionOrderRowCommand;
            }
        }

        /// <summary>
        /// Created without a CanExecute predicate, so it is always enabled. It is also not among
        /// the commands re-raised in OnValidationTickElapsed. OpenPriceSelection expects the
        /// parameter to be a RequirementItem.
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param =>
                    {
                        OpenPriceSelection(param as RequirementItem);
                    });
                }

                return _priceSelectionCommand;
            }
        }
        #endregion

        /// <summary>
        /// Created lazily with this view model passed in, then cached for every later read.
        /// </summary>
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new RequirementsEditableListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
        }


        /// <summary>
        /// Always true. The setter only raises the change notification.
        /// </summary>
        public bool IsSelectable { get { return true; } set { NotifyPropertyChanged("IsSelectable"); } }
        /// <summary>
        /// Set once in the constructor. The filter, OnBuildListCompleted and Undock read it to
        /// choose per-list behaviour.
        /// </summary>
        RequirementListTypeEnum _requirementListTypeEnum { get; set; }

        /// <summary>
        /// Returns true when every item is selected, false when none are, and null when the
        /// selection is mixed. An empty list returns true.
        /// </summary>
        public bool? AreAllItemsSelected
        {
            get
            {
                if (ItemsCollection.All(x => x.IsSelected))
                {
                    return true;
                }
                else if (ItemsCollection.All(x => !x.IsSelected))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Setting null only raises the change notification and leaves the selection
                // untouched.
                if (value.HasValue)
                {
                    // Overwrites the flag on every item in ItemsCollection, not only on rows
                    // matching some visible subset.
                    foreach (var item in ItemsCollection)
                    {
                        item.IsSelected = value.Value;
                    }
                }

                // Raised on every set so bindings re-read the computed value, which can differ
                // from the one set. For example, setting false on an empty list still reads back
                // true.
                NotifyPropertyChanged("AreAllItemsSelected");
            }
        }

        /// <summary>
        /// Exposes the customized-code check so the view can bind to it.
        /// </summary>
        public bool IsVellalor { get { return CustomizedCode.IsVellalor(); } }

        public string CustomizedCodeString { get { return CustomizedCode.CompanyCode; } }

        /// <summary>
        /// Product type ids that split requirements between the Carton list and the other lists.
        /// The constructor fills the list, and the where expressions added there capture it.
        /// </summary>
        List<int> _productTypes = new List<int>();
        /// <summary>
        /// Optional callback handed to the filter view model. It stays null when the constructor is
        /// called without it.
        /// </summary>
        public Action<bool> UpdateGrouping { get; set; }

        /// <summary>
        /// Order matters here. The list type, the product type ids and the where expressions are
        /// all set before BuildList runs, so the first load already uses them.
        /// </summary>
        public RequirementsViewListViewModel(RequirementListTypeEnum requirementListTypeEnum,
            Action<bool> updateGrouping = null)
        {
            UpdateGrouping = updateGrouping;
            _requirementListTypeEnum = requirementListTypeEnum;

            // Corrugated sheet and folding carton always belong to the Carton list, whatever the
            // installation.
            _productTypes.Add(ProductGroupProductTypes.CorrugatedSheet);
            _productTypes.Add(ProductGroupProductTypes.FoldingCarton);
            // Integrated factories add the semifinished, protection and printed sheet types. This
            // moves those types from the non-carton lists into the Carton list.
            if (InstallationUtils.IsIntegratedFactory())
            {
                _productTypes.Add(ProductGroupProductTypes.SemifinishedSheets);
                _productTypes.Add(ProductGroupProductTypes.SemifinishedPrintedSheets);
                _productTypes.Add(ProductGroupProductTypes.ProtectionSheet);
                _productTypes.Add(ProductGroupProductTypes.PrintedSheet);
            }
            
            if (requirementListTypeEnum == RequirementListTypeEnum.Produciton)
            {
                // The Produciton list shows Type 0 requirements outside the sheet and carton
                // product types.
                DefaultWhereExpressions.Add(x => !_productTypes.Contains(x.ProductTypeId));
                DefaultWhereExpressions.Add(x => x.Type == 0);
            }
            else if (requirementListTypeEnum == RequirementListTypeEnum.Carton)
            {
                // The Carton list shows Type 0 requirements of the listed sheet and carton product
                // types.
                DefaultWhereExpressions.Add(x => _productTypes.Contains(x.ProductTypeId));
                DefaultWhereExpressions.Add(x => x.Type == 0);
            }
            else
            {
                // Every other list shows Type 1 requirements outside those product types.
                DefaultWhereExpressions.Add(x => !_productTypes.Contains(x.ProductTypeId));
                DefaultWhereExpressions.Add(x => x.Type == 1);
            }

            // Rows are ordered by DeliveryDate ascending by default. The property is named by a
            // string, so a renamed property would not be caught at compile time.
            DefaultOrderExpressions.Add(new OrderExpression("DeliveryDate", OrderMode.ASC));

            // When the user has assigned product groups, every list is limited to them. An empty
            // assignment adds no filter.
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            if (userProductGroups.Any())
            {
                // The expression captures the list read at construction. Later reloads of this
                // view model keep filtering by those groups.
                DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.ProductProductGroupId));
            }

            // Landebex installations and the Carton list both call SetPageLimit(0).
            if (CustomizedCode.IsLandebex())
            {
                SetPageLimit(0);
            }
            
            if (requirementListTypeEnum == RequirementListTypeEnum.Carton)
            {
                SetPageLimit(0);
            }

            // The filter view model is created lazily through FilterViewModel. The export view
            // model receives the field as it stands after BuildList.
            BuildList();

            // The export view model is given the same ItemsCollection instance that BuildList
            // fills.
            BaseViewExportViewModel = new RequirementsViewExportViewModel(this.ItemsCollection, _requirementsViewFilterViewModel);
        }

        /// <summary>
        /// Commands here read the selection directly, so their CanExecute is re-raised on every
        /// validation tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // AreAllItemsSelected has no stored value and is computed from the items. It is
            // re-notified on each tick so it reflects selection changes made row by row.
            NotifyPropertyChanged("AreAllItemsSelected");
            ViewOrderCommand.RaiseCanExecuteChanged();
            ViewBomCommand.RaiseCanExecuteChanged();
            CreatePurchaseOrdersCommand.RaiseCanExecuteChanged();
            CreateReservationsCommand.RaiseCanExecuteChanged();
            CreatePurchaseQuotesCommand.RaiseCanExecuteChanged();
            QueuePurchaseQuotesCommand.RaiseCanExecuteChanged();
            QueuePurchaseOrdersCommand.RaiseCanExecuteChanged();
            RejectRequestsCommand.RaiseCanExecuteChanged();
            AssignSupplierCommand.RaiseCanExecuteChanged();
            RecalculateSuppliersCommand.RaiseCanExecuteChanged();
            ComparePricesCommand.RaiseCanExecuteChanged();
            LoadStockCorrugatedSheetInfosCommand.RaiseCanExecuteChanged();
            CreateProductionOrderRowCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Requirements are never added from this list. CanAdd always returns false and Add does
        /// nothing.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {

        }

        /// <summary>
        /// Unavailable requirements open read-only. In both cases the closing actions refresh the
        /// row and carry over similar items selected in the window.
        /// </summary>
        public override void Edit(RequirementItem requirementItem)
        {
            // Availability is looked up by id when the window opens, not taken from the loaded
            // row.
            if (RequirementModel.IsUnavailable(requirementItem.Id))
            {
                var uc = GetViewWindow(requirementItem.Id);
                // The data context is read only when the window closes. If it is not a
                // RequirementEditViewModel, the as cast yields null and the closing actions only
                // refresh the row.
                WindowsManager.OpenWindow(uc, "Requirements.RequirementView.Title.Label", () => _performClosingActions(requirementItem, uc.DataContext as RequirementEditViewModel));
                
            }
            else
            {
                var uc = GetEditWindow(requirementItem.Id);
                WindowsManager.OpenWindow(uc, "Requirements.RequirementEdit.Title.Label", () => _performClosingActions(requirementItem, uc.DataContext as RequirementEditViewModel));
            }
        }
        /// <summary>
        /// Each branch builds a new list control of the same kind as this list and opens it in a
        /// maximized child window, under the title key that matches the list type.
        /// </summary>
        public override void Undock(object param)
        {
            if(_requirementListTypeEnum == RequirementListTypeEnum.Produciton)
            {
                WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate
                    (new ProductionRequirementsViewList()))
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.ProductionRequirements.Text");
            }
            else if (_requirementListTypeEnum == RequirementListTypeEnum.Carton)
            {
                WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate
                    (new CorrugatedSheetsRequirementsViewList()))
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.CartonRequirements.Text");
            }
            else
            {
                WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate
                    (new RequirementsViewList()))
                    { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Requirements.Text");
            }
        }

        /// <summary>
        /// A null answer from the child-deletion check falls back to the base delete. False
        /// cancels. True deletes here and rebuilds only if the delete succeeds.
        /// </summary>
        public async override void DeleteCommandAction(int id)
        {
            // The confirmation dialog is hosted by CurrentWindow. The tri-state answer decides
            // between the base delete, cancelling, and deleting here.
            var confirmDelete = await RequirementModel.ConfirmChildDeletion(id, CurrentWindow);

            if (!confirmDelete.HasValue)
            {
                base.DeleteCommandAction(id);
                return;
            }

            if (confirmDelete.Value && Delete(id))
            {
                // This rebuild is awaited, unlike most BuildList calls in this class, whose
                // returned task is discarded.
                await BuildList();
            }
        }

        /// <summary>
        /// Deletes through a short-lived model on the list's DbContext. The model is disposed right
        /// after the call returns.
        /// </summary>
        public override bool Delete(int id)
        {
            using (var deleteModel = new RequirementModel())
            {
                return deleteModel.Delete(id, DbContext);
            }
        }

        /// <summary>
        /// When the edit window closes, similar requirements ticked there are selected in this list
        /// as well. Any that are not loaded yet are fetched and added first.
        /// </summary>
        private async void _performClosingActions(RequirementItem requirementItem, RequirementEditViewModel datacontext)
        {
            // The null-conditional covers both a closing window without an edit view model and one
            // whose similar list was never filled.
            if (datacontext?.SimilarRequirementItems != null)
            {
                if (datacontext.SimilarRequirementItems.Any(x => x.IsSelected))
                {
                    // The id query is deferred, so each later use re-evaluates it against the
                    // current IsSelected flags of the edit window's items.
                    var selectedItemList = datacontext.SimilarRequirementItems.Where(x => x.IsSelected)
                        .Select(x => x.Requirement.Id);

                    // Fetching from the views context happens only when some ticked ids are not
                    // already loaded.
                    if (ItemsCollection.Where(x => selectedItemList.Contains(x.Id)).Count() < selectedItemList.Count())
                    {
                        var addedRequirements =
                            ViewsDbContext.RequirementsEditableList.Where(x => selectedItemList.Contains(x.Id));

                        // Contains uses the item type's equality to skip requirements that are
                        // already in ItemsCollection.
                        foreach (var item in addedRequirements)
                        {
                            if (!ItemsCollection.Contains(item))
                            {
                                ItemsCollection.Add(item);
                            }
                        }
                    }

                    // ToList takes a snapshot, so the collection is not enumerated while refreshed
                    // items are replaced.
                    foreach (var item in
                        ItemsCollection.ToList().Where(x => selectedItemList.Contains(x.Id)))
                    {
                        item.IsSelected = true;
                        // Each refresh is awaited before the next item is handled, so the ticked
                        // items are refreshed one at a time.
                        await RefreshItem(item);
                    }

                    // The edited requirement is selected as well, whenever at least one similar
                    // item was ticked.
                    requirementItem.IsSelected = true;
                }
            }

            // The edited row is refreshed in every case, including when nothing was ticked or the
            // window had no edit view model.
            await RefreshItem(requirementItem);
        }

        /// <summary>
        /// Reservations need a selection in which every item is available and linked to an order.
        /// </summary>
        bool CanCreateReservations()
        {
            if (!ItemsCollection.Any(x => x.IsSelected))
            {
                return false;
            }

            foreach (var item in ItemsCollection.Where(x => x.IsSelected))
            {
                // The loop stops at the first selected item that is unavailable or has a null or 0
                // order id, and the command is disabled.
                if (RequirementModel.IsUnavailable(item.Id) || item.OrderId.IsNullOrZero())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Warns about stock shortages, creates reservations for the whole selection, and
        /// optionally exports labels. It then resets both contexts and rebuilds the list.
        /// </summary>
        async void CreateReservations()
        {
            var alert = false;
            var shouldCreateReservations = true;
            var message = new StringBuilder();
            // Every selected item whose available stock is below its main quantity is listed in
            // one warning. Quantities are truncated to whole numbers for display.
            foreach (var item in ItemsCollection.Where(x => x.IsSelected))
            {
                // A new ProductModel on the list's DbContext is built for each selected item, to
                // read its stock figures.
                var productModel = new ProductModel(item.ProductId, DbContext);

                if (productModel.StockAvailability < item.MainQuantity)
                {
                    message.AppendLine(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label") + ": " +
                                       item.FormattedDocumentNumber);
                    message.AppendLine(App.Resources.GetByKey("Entities.Product.Properties.Product.Label") + ": " +
                                       item.ProductCode);
                    message.AppendLine(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label") + ": " +
                                       Decimal.ToInt32((decimal) item.MainQuantity).ToString());
                    message.AppendLine(App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label") + ": " +
                                       Decimal.ToInt32(productModel.StockAdministrativeStock).ToString());
                    message.AppendLine(App.Resources.GetByKey("Entities.ProductStocks.Properties.AvailableStock.Label") +
                                       ": " + Decimal.ToInt32(productModel.StockAvailability).ToString());
                    message.AppendLine(string.Empty);
                    message.AppendLine(string.Empty);
                    alert = true;
                }
            }

            // The confirmation question is always appended, but the message is shown only when
            // alert was set by at least one shortage.
            message.AppendLine(Resources.Dialogs_ConfirmCreationReservationsFromRequirementsWithNoStockDialog_Message_Text);

            // Without a shortage, reservations are created without asking.
            if (alert)
            {
                var metroDialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };
                
                var result = await DialogManager.ShowMessageAsync(CurrentWindow, Resources.Default_Messages_Warning_Label, message.ToString(), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                // Any result other than Affirmative cancels the reservations.
                if (result != MessageDialogResult.Affirmative)
                {
                    shouldCreateReservations = false;
                }
            }
            
            if (shouldCreateReservations)
            {
                // The ids are taken from the selection again after the dialog, so the selection as
                // it stands at confirmation time is used.
                RequirementModel.CreateReservations(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);

                // When configured, production order row labels for the selected items are exported
                // and opened after the reservations are made.
                if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPrintOrderStatusWithInbound"))
                {
                    // An indeterminate progress dialog on the main window stays open while the
                    // labels are exported. It is closed before StartAll runs on the returned
                    // labels.
                    var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);
                    loader.SetIndeterminate();

                    List<string> labels = new List<string>();
                    labels.AddRange(await RequirementEditViewModel.ExportProductionOrderRows(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList()));

                    await loader.CloseAsync();
                    labels.StartAll();
                }

                MainWindow.Snackbar.MessageQueue.Enqueue("Impegni di Magazzino Creati");
                // Both contexts are cleared before BuildList. The same reset follows each
                // successful change in this class.
                DbContext = null;
                ViewsDbContext = null;
                BuildList();

            }
        }

        /// <summary>
        /// Queueing needs selected items that, among those with a supplier and a Type other than 1,
        /// share exactly one supplier and subcontractor work pair. Every selected item must also
        /// pass CanCreatePurchaseOrder.
        /// </summary>
        bool CanQueuePurchaseOrders()
        {
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                // Example: two selected items with supplier 5 and no subcontractor work plus one
                // with supplier 5 and work 3 make two groups, so queueing is disabled. Selected
                // items without a supplier, or of Type 1, add no group but must still pass
                // CanCreatePurchaseOrder.
                if (ItemsCollection.Where(x => x.SupplierId != null && x.Type != 1 && x.IsSelected).GroupBy(x => new { x.SupplierId, x.SubcontractorWorkId }).ToList().Count() == 1)
                {
                    foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                    {

                        var canCreatePurchaseOrder = RequirementModel.CanCreatePurchaseOrder(item.Id);
                        if (!canCreatePurchaseOrder)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Lets the user pick an existing order that matches the selection and adds the selected
        /// requirements to it. It then runs the price and minimum checks, rebuilds the list, and
        /// opens the order.
        /// </summary>
        async void QueuePurchaseOrders()
        {
            var purchaseOrdersSearchListViewModel = new PurchaseOrdersSearchListViewModel(this.Window);

            // The first selected item with a supplier drives the order search.
            var firstSupplierId = ItemsCollection.Where(x => x.IsSelected && x.SupplierId != null).Select(x => x.SupplierId).DefaultIfEmpty(0).FirstOrDefault().GetValueOrDefault();
            // The work id comes from the same first item with a supplier. CanQueuePurchaseOrders
            // lets this run only when all counted items share one supplier and work pair.
            var subcontractorWorkId = ItemsCollection.Where(x => x.IsSelected && x.SupplierId != null).Select(x => x.SubcontractorWorkId).FirstOrDefault();
            // Selected items with a subcontractor work id use the default subcontracting order
            // reason.
            var purchaseOrderReasonId = PurchaseOrderModel.GetDefaultPurchaseOrderReason(!subcontractorWorkId.IsNullOrZero());

            // The series comes from the first selected item, whether or not that item has a
            // supplier.
            var seriesId = ItemsCollection.Where(x => (x.IsSelected)).Select(x => x.SeriesId).FirstOrDefault();

            // Only orders with the same supplier, reason and series can be picked.
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == firstSupplierId && x.PurchaseOrderReasonId == purchaseOrderReasonId && x.SeriesId == seriesId);

            // One customized installation lists candidate orders by descending id.
            if (CustomizedCode.IsIxvilix())
            {
                purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultOrderDescExpressions.Add(x => x.Id);
            }

            var purchaseOrderId = await purchaseOrdersSearchListViewModel.SelectItem();
            // A cancelled pick returns null or 0, and nothing is changed.
            if (MathExtensions.IsNullOrZero(purchaseOrderId))
            {
                return;
            }

            // The picked order is loaded on the list's DbContext. First throws if no order with
            // that id exists.
            var purchaseOrder = DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).Include(nameof(PurchaseOrder.PurchaseOrderReason)).First();

            RequirementModel.CreateOrQueuePurchaseOrders(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext, purchaseOrder.Id);


            // Price merging and supplier minimums are checked before the list is rebuilt and
            // before the order window opens.
            await _checkAndSetMinimumPrice(purchaseOrder.Id);
            await _checkSupplierMinimums(purchaseOrder.Id);

            DbContext = null;
            ViewsDbContext = null;
            BuildList();

            // Closing the order window clears both contexts and rebuilds the list once more, after
            // the rebuild already done above.
            var uc = new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(uc, "PurchaseOrders.PurchaseOrderEdit.Title.Label",
                () =>
                {
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                });
        }


        /// <summary>
        /// Creation needs at least one selected item with a Type other than 1. Every selected item
        /// must also pass CanCreatePurchaseOrder.
        /// </summary>
        bool CanCreatePurchaseOrders()
        {
            if (ItemsCollection.Any(x => x.IsSelected && (x.Type != 1)))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var canCreatePurchaseOrder = RequirementModel.CanCreatePurchaseOrder(item.Id);
                    if (!canCreatePurchaseOrder)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// This is an async void method, so the command returns at the first await while the loop
        /// below continues through each order's dialogs on its own.
        /// </summary>
        async void CreatePurchaseOrders()
        {
            // Returns the ids of the created or extended orders. An empty result is reported as an
            // error.
            var ids = RequirementModel.CreateOrQueuePurchaseOrders(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);

            if (ids.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Ordini a Fornitore Creati");
                DbContext = null;
                ViewsDbContext = null;
                // The rebuild is started before the per-order dialogs and its task is not awaited.
                BuildList();

                // Each order goes through the minimum price check, the supplier minimum check, the
                // optional email offer and then its own edit window, in that order.
                foreach (var purchaseOrderId in ids)
                {
                    await _checkAndSetMinimumPrice(purchaseOrderId);

                    await _checkSupplierMinimums(purchaseOrderId);

                    // The setting is read again for each order rather than once before the loop.
                    if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled"))
                    {
                        try
                        {
                            var purchaseOrder = DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).FirstOrDefault();

                            if (purchaseOrder != null)
                            {
                                // The supplier is read without tracking on a separate short-lived
                                // context, and the same context is reused for the email address
                                // query.
                                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    var supplier = dbContext.Suppliers.Include("AddressBooks.AddressBookDetails").Where(x => x.Id == purchaseOrder.SupplierId).AsNoTracking().FirstOrDefault();
                                    // The email prompt appears only when the supplier has an
                                    // undeleted address book with a Webord address detail.
                                    var isWebordAddressMapped = supplier.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == AddressBookModel.SupplierWebordTypeId);

                                    if (isWebordAddressMapped)
                                    {
                                        MetroDialogSettings settings = new MetroDialogSettings()
                                        {
                                            AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                                            NegativeButtonText = Resources.Default_Actions_No_Button_Text,
                                        };
                                        var messageResult = await DialogManager.ShowMessageAsync(CurrentWindow, "SEND IT THROUGH EMAIL?", string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
                                        if (messageResult == MessageDialogResult.Affirmative)
                                        {
                                            // Addresses are queried for the order's supplier,
                                            // passing the two address type ids defined on
                                            // AddressBookModel.
                                            var emails = EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == purchaseOrder.SupplierId, AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, dbContext);
                                            // Reads the connection string with that name from the
                                            // configuration file. It stays null when none is
                                            // configured and is passed on as it is.
                                            var mongoConnectionString = ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString;
                                            // The boolean result only chooses between the success
                                            // and the error snackbar message.
                                            if (DynaOrdOutput.SendEmail(purchaseOrder.Id, emails, mongoConnectionString))
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label", ""));
                                            }
                                            else
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label", ""));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }


                    }

                    // Each order gets its own edit window with its own closing callback, which
                    // resets both contexts and rebuilds the list.
                    var uc = new EditWindow(new PurchaseOrderEdit(null, purchaseOrderId), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                    WindowsManager.OpenWindow(uc, "PurchaseOrders.PurchaseOrderEdit.Title.Label",
                        () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });

                }
            }
            else
            {
                // Reached when the model returned no order ids.
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Ordini a Fornitore");
            }
        }

        /// <summary>
        /// Asks whether to merge rows and recalculate the price, but only when the order model
        /// reports that this applies. The order is changed only on an affirmative answer.
        /// </summary>
        private async Task _checkAndSetMinimumPrice(int purchaseOrderId)
        {
            // The model is built on the list's DbContext, so the merge and price change below are
            // made on that same context.
            using (var purchaseOrderModel = new PurchaseOrderModel(purchaseOrderId, DbContext))
            {
                var canCheckAndSetMinimumPrice = await purchaseOrderModel.CanCheckAndSetMinimumPrice(DbContext);
                if (canCheckAndSetMinimumPrice)
                {
                    var metroDialogSettings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                        NegativeButtonText = Resources.Default_Actions_No_Button_Text
                    };
                    // This dialog is shown on the view model's Window, while the supplier-minimum
                    // dialogs below use the application's main window.
                    var result = await DialogManager.ShowMessageAsync(Window, Resources.PurchaseOrder_ShouldMergeAndRecalculatePrice_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                    if (result == MessageDialogResult.Affirmative)
                    {
                        purchaseOrderModel.CheckAndSetMinimumPrice(DbContext);
                    }
                }
            }
        }

        /// <summary>
        /// The include paths load the product material, the parent order and both measure units of
        /// every row. The grouping and catalogue lookups below read these.
        /// </summary>
        private async Task _checkSupplierMinimums(int purchaseOrderId)
        {
            using (var purchaseOrderModel = new PurchaseOrderModel(purchaseOrderId, DbContext,
                       new List<string>
                       {
                           $"{nameof(PurchaseOrder.PurchaseOrderRows)}.{nameof(PurchaseOrderRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
                           $"{nameof(PurchaseOrder.PurchaseOrderRows)}.{nameof(PurchaseOrderRow.PurchaseOrder)}",
                           $"{nameof(PurchaseOrder.PurchaseOrderRows)}.{nameof(PurchaseOrderRow.MainMeasureUnit)}",
                           $"{nameof(PurchaseOrder.PurchaseOrderRows)}.{nameof(PurchaseOrderRow.AlternativeMeasureUnit)}"
                       }))
            {
                // Only undeleted corrugated-sheet and folding-carton rows are checked. Rows count
                // as one catalogue line when they share quality, both descriptions, certification,
                // declaration, plant and delivery date. A row without a quality groups under -1.
                var orderGroupBy = purchaseOrderModel.Entity.PurchaseOrderRows.Where(x => !x.IsDeleted && (x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FoldingCarton)).Select(x => new PurchaseOrderRowModel(x)).GroupBy(x => new
                {
                    QualityId = x.Quality?.Id ?? -1,
                    x.Entity.Description1,
                    x.Entity.Description2,
                    x.Entity.CertificationId,
                    x.Entity.DeclarationId,
                    x.Entity.PlantId,
                    x.Entity.DeliveryDate
                }).ToList();

                // The user is asked at most once per order. The first answer applies to every
                // later group, for both corrugated sheets and folding cartons.
                bool? useMinimum = null;

                // The minimum is set on the last row of each group, and the other rows in the
                // group keep their own quantities.
                foreach (var groupItem in orderGroupBy)
                {
                    // The last row supplies the quality, dimensions and measure unit for the
                    // catalogue lookup. The lookup quantity is the sum of the whole group.
                    var rowModel = groupItem.Last();

                    // Converts sheet area to m², treating the dimensions as millimetres. For
                    // example, 1200 × 800 gives 960000 / 1000000 = 0.96. A zero or negative result
                    // is passed on as 1 below.
                    var m2Sheet = rowModel.Entity.Dimension1 * rowModel.Entity.Dimension2 / 1000000;

                    // Groups without a quality are skipped, because the catalogue lookup needs a
                    // quality id.
                    if ((rowModel.Quality?.Id ?? -1) != -1)
                    {
                        // Both results start as empty objects, and only the one matching the row's
                        // product type is replaced by a lookup.
                        var corrugatedSheetQualityCatalogResult = new CorrugatedSheetQualityCatalogResult();
                        var foldingCartonQualityCatalogResult = new FoldingCartonQualityCatalogResult();

                        if (rowModel.Entity.Product.ProductGroup.Material.ProductTypeId ==
                            ProductGroupProductTypes.CorrugatedSheet)
                        {
                            // The lookup receives the summed group quantity and the last row's
                            // area. For example, rows of 300 and 700 at 1200 × 800 pass quantity
                            // 1000 and area 0.96.
                            corrugatedSheetQualityCatalogResult = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(
                                DbContext,
                                rowModel.Quality.Id,
                                purchaseOrderModel.Entity.SupplierId,
                                groupItem.Sum(x => x.Entity.MainQuantity),
                                rowModel.Entity.MainMeasureUnitId,
                                rowModel.Entity.Dimension1,
                                m2Sheet > 0 ? m2Sheet : 1);

                            // A null result, or one without a minimum, leaves the group unchanged.
                            if (corrugatedSheetQualityCatalogResult != null &&
                                corrugatedSheetQualityCatalogResult.HasMinimum)
                            {
                                // Only the first group that hits a minimum shows the dialog. Later
                                // groups reuse that answer.
                                if (useMinimum == null)
                                {
                                    var metroDialogSettings = new MetroDialogSettings
                                    {
                                        AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                                        NegativeButtonText = Resources.Default_Actions_No_Button_Text
                                    };
                                    // The title shows the catalogue minimum formatted with N4,
                                    // that is with four decimals and group separators, followed by
                                    // the unit code.
                                    var result = await DialogManager.ShowMessageAsync(
                                        Application.Current.MainWindow as MetroWindow,
                                        $"{Resources.QualityCatalogMinimumQuantities_QuantityUnderMinimumPerFlute_Label} ({corrugatedSheetQualityCatalogResult.MinimumQuantity:N4} {corrugatedSheetQualityCatalogResult.MeasureUnitCode})",
                                        Resources.QualityCatalogMinimumQuantities_UsingMinimumQuantity_Label,
                                        MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                                    // A negative answer is stored as false, so every later group
                                    // skips both the dialog and the change.
                                    useMinimum = result == MessageDialogResult.Affirmative;
                                }

                                // Tests the stored answer, so the change applies both when this
                                // group asked and when an earlier group did.
                                if (useMinimum != null && (bool)useMinimum)
                                {
                                    rowModel.InvoiceMeasureUnitId = corrugatedSheetQualityCatalogResult.MeasureUnitId;
                                    // The last row tops the group up to the catalogue minimum. For
                                    // example, a minimum of 5000 with other rows invoicing 1200
                                    // and 800 gives this row 3000. If the other rows already
                                    // exceed the minimum, the result is negative.
                                    rowModel.InvoiceQuantity = corrugatedSheetQualityCatalogResult.MinimumQuantity.GetValueOrDefault(0) - groupItem.Where(x => x.Entity.Id != rowModel.Entity.Id).Select(x => x.Entity.InvoiceQuantity).DefaultIfEmpty(0m).Sum();
                                    // A missing minimum price becomes 0, just as a missing minimum
                                    // quantity does above.
                                    rowModel.InvoiceValuePerUnit = corrugatedSheetQualityCatalogResult.MinimumPrice.GetValueOrDefault(0);
                                    // Only the last row of the group is changed, and it is saved
                                    // on the list's DbContext.
                                    rowModel.Save(DbContext);
                                }
                            }
                        }

                        // A product type cannot equal both constants, so at most one of the two
                        // branches runs for a group.
                        if (rowModel.Entity.Product.ProductGroup.Material.ProductTypeId ==
                            ProductGroupProductTypes.FoldingCarton)
                        {
                            // The quality id is never -1 here, because the enclosing check already
                            // excluded groups without a quality.
                            foldingCartonQualityCatalogResult = FoldingCartonQualityCatalogHelper.GetCatalogPrice(
                                DbContext,
                                rowModel.Quality?.Id ?? -1,
                                purchaseOrderModel.Entity.SupplierId,
                                groupItem.Sum(x => x.Entity.MainQuantity),
                                rowModel.Entity.MainMeasureUnitId,
                                rowModel.Entity.Dimension1,
                                m2Sheet > 0 ? m2Sheet : 1);

                            if (foldingCartonQualityCatalogResult != null &&
                                foldingCartonQualityCatalogResult.HasMinimum)
                            {
                                // Shares useMinimum with the corrugated branch, so whichever group
                                // first hits a minimum asks for the whole order.
                                if (useMinimum == null)
                                {
                                    var metroDialogSettings = new MetroDialogSettings
                                    {
                                        AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                                        NegativeButtonText = Resources.Default_Actions_No_Button_Text
                                    };
                                    var result = await DialogManager.ShowMessageAsync(
                                        Application.Current.MainWindow as MetroWindow,
                                        $"{Resources.QualityCatalogMinimumQuantities_QuantityUnderMinimumPerFlute_Label} ({foldingCartonQualityCatalogResult.MinimumQuantity:N4} {foldingCartonQualityCatalogResult.MeasureUnitCode})",
                                        Resources.QualityCatalogMinimumQuantities_UsingMinimumQuantity_Label,
                                        MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                                    useMinimum = result == MessageDialogResult.Affirmative;
                                }

                                if (useMinimum != null && (bool)useMinimum)
                                {
                                    rowModel.InvoiceMeasureUnitId = foldingCartonQualityCatalogResult.MeasureUnitId;
                                    // Same top-up rule as for corrugated sheets. For example, a
                                    // minimum of 5000 minus other rows totalling 2000 leaves 3000
                                    // here.
                                    rowModel.InvoiceQuantity = foldingCartonQualityCatalogResult.MinimumQuantity.GetValueOrDefault(0) - groupItem.Where(x => x.Entity.Id != rowModel.Entity.Id).Select(x => x.Entity.InvoiceQuantity).DefaultIfEmpty(0m).Sum();
                                    rowModel.InvoiceValuePerUnit = foldingCartonQualityCatalogResult.MinimumPrice.GetValueOrDefault(0);
                                    // Saved on the list's DbContext, as in the corrugated branch.
                                    rowModel.Save(DbContext);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Quotes group only by supplier. Subcontractor work does not split them, unlike orders.
        /// </summary>
        bool CanQueuePurchaseQuotes()
        {
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                // Example: selected items from suppliers 5 and 8 form two groups, so queueing is
                // disabled. Selected items without a supplier or of Type 1 are not counted.
                if (ItemsCollection.Where(x => x.SupplierId != null && x.Type != 1 && x.IsSelected).GroupBy(x => new { x.SupplierId }).ToList().Count() == 1)
                {
                    foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                    {
                        var canCreatePurchaseQuote = RequirementModel.CanCreatePurchaseQuote(item.Id);
                        if (!canCreatePurchaseQuote)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick an existing quote of the first supplier and adds the selection to it.
        /// It then rebuilds the list and opens the quote in a dialog window owned by Window.
        /// </summary>
        async void QueuePurchaseQuotes()
        {
            var purchaseQuotesSearchListViewModel = new PurchaseQuotesSearchListViewModel(this.Window);
            // The first selected item with a supplier filters the quote search.
            var firstSupplierId = ItemsCollection.Where(x => x.IsSelected && x.SupplierId != null).Select(x => x.SupplierId).DefaultIfEmpty(0).FirstOrDefault().GetValueOrDefault();
            purchaseQuotesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == firstSupplierId);

            // Holds the picked quote's id. Null or 0 ends the method with nothing changed.
            var purchaseOrderId = await purchaseQuotesSearchListViewModel.SelectItem();
            if (MathExtensions.IsNullOrZero(purchaseOrderId))
            {
                return;
            }

            RequirementModel.CreateOrQueuePurchaseQuotes(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext, purchaseOrderId);
            DbContext = null;
            ViewsDbContext = null;
            BuildList();

            var uc = new EditWindow(new PurchaseQuoteEdit(null, purchaseOrderId), false) { WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindowDialog(uc, Window, "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
        }


        /// <summary>
        /// Same rule as CanCreatePurchaseOrders, checked per item with CanCreatePurchaseQuote
        /// instead.
        /// </summary>
        bool CanCreatePurchaseQuotes()
        {
            if (ItemsCollection.Any(x => x.IsSelected && (x.Type != 1)))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var canCreatePurchaseQuote = RequirementModel.CanCreatePurchaseQuote(item.Id);
                    if (!canCreatePurchaseQuote)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each created quote opens in its own modal add window, one after another.
        /// </summary>
        async void CreatePurchaseQuotes()
        {
            // Returns the created quotes. Each one is wrapped in a model that prefills its add
            // window.
            var purchaseQuotes = RequirementModel.CreateOrQueuePurchaseQuotes(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);

            if (purchaseQuotes.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Offerte a Fornitore Create");
                DbContext = null;
                ViewsDbContext = null;
                BuildList();

                foreach (var purchaseQuote in purchaseQuotes)
                {
                    // The quote model is disposed as soon as the OpenWindowDialog call returns.
                    using (var purchaseQuoteModel = new PurchaseQuoteModel(purchaseQuote))
                    {
                        var uc = new AddWindow(new PurchaseQuoteAdd(null, purchaseQuoteModel), false) { WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual };
                        WindowsManager.OpenWindowDialog(uc, Window, "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
                    }
                }
            }
            else
            {
                // Reached when the model created no quotes.
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Offerte a Fornitore");
            }
        }

        /// <summary>
        /// Rejecting accepts items of any Type, unlike the supplier commands. No selected item may
        /// be unavailable.
        /// </summary>
        bool CanRejectRequests()
        {
            if (!ItemsCollection.Any(x => x.IsSelected))
            {
                return false;
            }

            foreach (var item in ItemsCollection.Where(x => x.IsSelected))
            {
                if (RequirementModel.IsUnavailable(item.Id))
                {
                    return false;
                }
            }

            return true;
        }

        void RejectRequests()
        {
            // On failure both contexts and the list are left as they were, and only an error
            // message is queued.
            if (RequirementModel.RejectRequests(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext))
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
            }
        }



        /// <summary>
        /// Assigning needs at least one selected item with a Type other than 1, and no selected
        /// item may be unavailable.
        /// </summary>
        public bool CanAssignSupplier()
        {
            if (!ItemsCollection.Any(x => x.IsSelected && (x.Type != 1)))
            {
                return false;
            }

            foreach (var item in ItemsCollection.Where(x => x.IsSelected))
            {
                if (RequirementModel.IsUnavailable(item.Id))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The picked supplier is sent for every selected id, including items of Type 1, because
        /// the id list is not filtered by Type.
        /// </summary>
        public async void AssignSupplier()
        {
            var suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

            var supplierId = await suppliersSearchListViewModel.SelectItem();
            if (!MathExtensions.IsNullOrZero(supplierId))
            {

                if (RequirementModel.AssignSupplierAndRecalculate(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), supplierId, DbContext))
                {
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                }
                else
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
                }

            }
        }

        /// <summary>
        /// Same rule as CanAssignSupplier. Items without a supplier still allow the command, but
        /// RecalculateSuppliers leaves them out.
        /// </summary>
        public bool CanRecalculateSuppliers()
        {
            if (!ItemsCollection.Any(x => x.IsSelected && (x.Type != 1)))
            {
                return false;
            }

            foreach (var item in ItemsCollection.Where(x => x.IsSelected))
            {
                if (RequirementModel.IsUnavailable(item.Id))
                {
                    return false;
                }
            }

            return true;
        }

        public void RecalculateSuppliers()
        {
            // Only selected items that already have a supplier are recalculated. Passing 0 as
            // supplier together with true requests a recalculation rather than a fixed assignment.
            if (RequirementModel.AssignSupplierAndRecalculate(ItemsCollection.Where(x => x.IsSelected && x.SupplierId != null && x.SupplierId != 0).Select(x => x.Id).ToList(), 0, DbContext, true))
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
            }
        }

        public bool CanViewOrder(RequirementItem requirementItem)
        {
            // IsNullOrZero treats a missing order id and an id of 0 alike, as no order.
            return requirementItem != null && !requirementItem.OrderId.IsNullOrZero();
        }

        public void ViewOrder(RequirementItem requirementItem)
        {
            // The cast relies on CanViewOrder having ruled out a null or 0 order id.
            OrderRowsViewListViewModel.OpenEditWindow((int)requirementItem.OrderId, null, null);
        }

        public bool CanViewBom(RequirementItem requirementItem)
        {
            return requirementItem != null && !requirementItem.BomId.IsNullOrZero();
        }

        public void ViewBom(RequirementItem requirementItem)
        {
            // The cast relies on CanViewBom having ruled out a null or 0 bom id.
            BomsViewListViewModel.OpenEditWindow((int)requirementItem.BomId, null, null);
        }

        /// <summary>
        /// Comparison is offered only for corrugated sheets. The parameter is either a single
        /// requirement or a carton grouping string that stands for every item in that group.
        /// </summary>
        private bool CanComparePrices(object param)
        {
            if (param != null)
            {
                // Stays 0 when the parameter is neither a row nor a string.
                var materialTypeId = 0;
                if (param is RequirementItem item)
                {
                    // For a single row, the type is read from the product's material in the
                    // database rather than from the row.
                    materialTypeId = DbContext.Products.Where(x => x.Id == item.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                }

                if (param is string cartonGroupingString)
                {
                    // For a grouping, the first matching row's ProductTypeId is used. An empty
                    // group gives 0.
                    materialTypeId = ItemsCollection.Where(x => x.CartonGroupingString == cartonGroupingString).Select(x => x.ProductTypeId).FirstOrDefault();
                }

                return materialTypeId == ProductGroupProductTypes.CorrugatedSheet;

            }

            return false;
        }

        private void ComparePrices(object param)
        {
            if (param == null)
            {
                return;
            }

            if (param is RequirementItem item)
            {
                // Rows without a quality open nothing.
                if (item.QualityId != null)
                {
                    var quality = DbContext.Qualities.FirstOrDefault(x => x.Id == item.QualityId.Value);
                    var qualities = new List<Quality>() {quality};

                    // A missing quantity defaults to 1, and missing dimensions default to 1000
                    // each.
                    var child = new Child(new QualitiesCompareView(qualities, item.MainQuantity.GetValueOrDefault(1), item.ProductDimension1.GetValueOrDefault(1000), item.ProductDimension2.GetValueOrDefault(1000)));
                    child.SizeToContent = SizeToContent.Manual;
                    // The window takes 60% of the primary screen's working area. For a 1920 × 1040
                    // area that is 1152 × 624.
                    child.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 0.6;
                    child.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.6;
                    WindowsManager.OpenWindow(child, "Qualities.QualitiesEditableList.ComparePrices.Label");
                }
            }

            if (param is string cartonGroupingString)
            {
                // For a grouping, the first requirement supplies quality and dimensions.
                // Quantities are summed, with each missing one counted as 1.
                List<RequirementItem> requirements = ItemsCollection.Where(x => x.CartonGroupingString == cartonGroupingString).ToList();
                if (requirements != null && requirements.Any())
                {
                    if (requirements[0].QualityId != null)
                    {
                        var qualityId = requirements[0].QualityId;
                        // A QualityModel is created and disposed around the window setup, while
                        // the quality passed to the view is read separately from DbContext.
                        using (var qualityModel = new QualityModel((int) qualityId, DbContext))
                        {
                            var quality = DbContext.Qualities.FirstOrDefault(x => x.Id == requirements[0].QualityId.Value);
                            var qualities = new List<Quality>() {quality};

                            var child = new Child(new QualitiesCompareView(qualities, requirements.Sum(x => x.MainQuantity.GetValueOrDefault(1)), requirements[0].ProductDimension1.GetValueOrDefault(1000), requirements[0].ProductDimension2.GetValueOrDefault(1000)));
                            child.SizeToContent = SizeToContent.Manual;
                            child.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 0.6;
                            child.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.6;
                            WindowsManager.OpenWindow(child, "Qualities.QualitiesEditableList.ComparePrices.Label");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Production orders start only from selected Type 1 items whose status is one of the
        /// available statuses.
        /// </summary>
        bool CanCreateProductionOrderRows()
        {
            // A null status becomes 0 before the lookup in AvailableStatus.
            return ItemsCollection.Any(x => x.IsSelected && x.Type == 1 && RequirementModel.AvailableStatus.Contains(x.StatusId.GetValueOrDefault()));
        }

        public async Task CreateProductionOrderRows()
        {
            bool isSaleProductionOrder = true;
            // With exactly one selected item, a CustomerId of 0 means the order is not a sale
            // production order. With several selected items the prompt defaults to sale.
            if (ItemsCollection.Count(x => x.IsSelected) == 1)
            {
                // Example: one selected item with CustomerId 0 gives false, and one with
                // CustomerId 12 gives true.
                isSaleProductionOrder = ItemsCollection.FirstOrDefault(x => x.IsSelected).CustomerId != 0;
            }

            var createProductionOrderMode = await DialogsManager.PromptCreateProductionOrderTypeSelector(System.Windows.Application.Current.MainWindow as MetroWindow, isSaleProductionOrder);
            // A null answer means the prompt was dismissed, and nothing is created.
            if (createProductionOrderMode == null)
            {
                return;
            }

            // Every selected id is passed, whatever its Type, because only CanExecute checks Type
            // and status.
            var requirementItemIds = ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList();

            // The prompt's answer is cast to the creation mode. Item1 holds the created orders and
            // Item2 a message.
            var result = RequirementModel.CreateProductionOrderRows(DbContext, requirementItemIds, (CreateProductionOrderTypeEnum) createProductionOrderMode);

            // A non-empty message from creation aborts the flow and opens no order window.
            if (!string.IsNullOrWhiteSpace(result.Item2))
            {
                NotificationAlert.NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, result.Item2);
                return;
            }

            foreach (var productionOrder in result.Item1)
            {
                // Each created order opens in its own maximized add window, whose closing callback
                // resets both contexts and rebuilds the list.
                var uc = new AddWindow(new CasesOrderAdd(null, productionOrder), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                WindowsManager.OpenWindow(uc, "Orders.OrderAdd.Title.Label", () =>
                {
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                });
            }
        }

        /// <summary>
        /// A missing supplier is passed as 0. The quality comes from the product's carton quality,
        /// not from the requirement row.
        /// </summary>
        public void OpenPriceSelection(RequirementItem item)
        {
            var supplierId = item.SupplierId.GetValueOrDefault();
            // A product without a carton quality is passed as quality 0.
            var qualityId = RequirementHelper.GetCartonQuality(item.ProductId, DbContext).GetValueOrDefault();

            var userControl = new RequirementPriceSelection();
            // The requirement model is loaded with its default includes on the list's DbContext
            // and handed to the price selection view model.
            userControl.DataContext = new RequirementPriceSelectionViewModel(new RequirementModel(item.Id, DbContext, RequirementModel.DefaultIncludes), supplierId, qualityId);
            var child = new Child(userControl) { WindowState = WindowState.Maximized, WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual };
            
            WindowsManager.OpenWindow(child, "Qualities.QualitiesEditableList.ComparePrices.Label");
        }

        /// <summary>
        /// The beta requirements flag chooses the newer edit control. Both variants use the same
        /// fixed 1200 × 900 size.
        /// </summary>
        public static DynaWindow GetEditWindow(int id, RequirementsEditableListViewModel requirementsEditableListViewModel = null)
        {
            // GetViewWindow makes the same check, so edit and view windows always use the same
            // control variant.
            if (CustomizedCode.IsBetaRequirements)
            {
                var editBetaRequirementsWindow = new EditWindow(
                    new NewRequirementEdit(requirementsEditableListViewModel, id), false);
                editBetaRequirementsWindow.SetStaticDimensions(1200, 900);
                return editBetaRequirementsWindow;
            }
            
            var editRequirementsWindow = new EditWindow(
                new RequirementEdit(requirementsEditableListViewModel, id), false);
            editRequirementsWindow.SetStaticDimensions(1200, 900);
            return editRequirementsWindow;
        }
        
        /// <summary>
        /// The beta view reuses the edit control in read-only mode. The classic view ignores the
        /// list view model.
        /// </summary>
        public static DynaWindow GetViewWindow(int id, RequirementsEditableListViewModel requirementsEditableListViewModel = null)
        {
            if (CustomizedCode.IsBetaRequirements)
            {
                var editBetaRequirementsWindow = new ViewWindow(
                    new NewRequirementEdit(requirementsEditableListViewModel, id, true), false);
                editBetaRequirementsWindow.SetStaticDimensions(1200, 900);
                return editBetaRequirementsWindow;
            }
            
            var editRequirementsWindow = new ViewWindow(
                new RequirementView(null, id), false);
            editRequirementsWindow.SetStaticDimensions(1200, 900);
            return editRequirementsWindow;
        }
    }
}
