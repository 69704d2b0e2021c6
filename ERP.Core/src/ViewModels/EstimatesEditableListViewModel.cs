/*
 * A view model for a paginated, editable list of estimates. The constructor sets up the filter, a
 * query restricted to manually saved estimates, a sorter, the paginator and the export view model,
 * then starts building rows through ModelBuilder. Add, Edit and the quote command each open a
 * separate window. Deleting an estimate and managing its quotes are both blocked while any
 * undeleted quote, sales order or production order row still references it.
 * OnValidationTickElapsed re-raises CanExecuteChanged so those database checks run again on each
 * tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.DynaEstimates.SheetsLightEstimates;
using ERP.Core.UserControls.DynaEstimates.CasesLightEstimates;
using ERP.Core.UserControls.DynaEstimates.QuotesManagement;
using ERP.Core.ViewModels.Estimates;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using Infralution.Localization.Wpf;
using MaterialDesignThemes.Wpf;
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class EstimatesEditableListViewModel : BaseEditableListViewModel<EstimateModel, Estimate>
    {
        #region Fields

        /// <summary>
        /// Backing field for the lazily created quote command. Its parameter is expected to be a
        /// List&lt;object&gt; holding the mode at index 0 and the EstimateModel at index 1.
        /// </summary>
        private DelegateCommand _manageQuotesCommand;

        #endregion

        #region Properties

        #region Commands

        public DelegateCommand ManageQuotesCommand
        {
            get
            {
                // The command is created once and the same instance is returned afterwards, so
                // RaiseCanExecuteChanged in OnValidationTickElapsed reaches the command the view
                // is bound to.
                if (_manageQuotesCommand == null)
                    _manageQuotesCommand = new DelegateCommand(param => ManageQuotes(param as List<object>), param => CanManageQuotes(param as List<object>));
                return _manageQuotesCommand;
            }
        }

        private DelegateCommand _openEstimateNotesSummaryCommand;
        public DelegateCommand OpenEstimateNotesSummaryCommand
        {
            get
            {
                if (_openEstimateNotesSummaryCommand == null)
                    _openEstimateNotesSummaryCommand = new DelegateCommand(param => OpenEstimateNotesSummary(param as int?));
                return _openEstimateNotesSummaryCommand;
            }
        }

        #endregion

        private List<AddType> _addTypes;
        public override List<AddType> AddTypes
        {
            get
            {
                // The list is built on first access and cached, so the installation checks are
                // read only once. The keys "CasesAdd", "CasesOpen" and "SheetsAdd" must match the
                // case labels in Add.
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();

                    // add manufacturing types
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsBagsFactory() || InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.CasesLightEstimate.Text"), "CasesAdd", PackIconKind.CarSide));
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.CasesEstimate.Text"), "CasesOpen", PackIconKind.CarTopView));
                    }

                    // An integrated factory passes both checks and so gets all three add types.
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SheetsLightEstimate.Text"), "SheetsAdd", PackIconKind.PackageUp));
                }

                return _addTypes;
            }
        }

        #endregion

        #region Construtors

        public EstimatesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // These paths are relative to the Estimate entity. Agents and commercials are reached
            // through the estimate's Customer, while the customer path is the estimate's own
            // CustomerId.
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCustomerPath = "CustomerId";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";
            // The filter view model calls back into Filter, so changing a filter reloads the
            // paginated list.
            FilterViewModel = new EstimatesFilterViewModel(() => Filter());

            var queryBuilder = new QueryBuilder<Estimate>(DbContext.Estimates, includes: EstimateModel.DefaultIncludes);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Only estimates flagged as manually saved are listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.IsManuallySaved);

            var sortableFields = new List<SortableField<Estimate>>() {
                new SortableField<Estimate>(entity => entity.Customer.Name1, 0),
                new SortableField<Estimate>(entity => entity.Destination.Name1, 0),
                new SortableField<Estimate>(entity => entity.Date, 1),
                new SortableField<Estimate>(entity => entity.CostIdComboBoxItem.Id, 0),
                new SortableField<Estimate>(entity => entity.Quantity, 0),
                new SortableField<Estimate>(entity => entity.Bom.Code, 0)
            };
            
            Paginator = new Paginator<Estimate>(queryBuilder, 15, 7, new Sorter<Estimate>(sortableFields));
            // The export view model is given the same paginator instance, so it works on the same
            // query and sort as the list.
            DynaExportViewModel = new Estimates.EstimatesExportViewModel(Paginator as Paginator<Estimate>);

            // The returned task is not awaited, so the list keeps building after the constructor
            // returns.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        #region Model Builder

        public override EstimateModel ModelBuilder(Estimate entity)
        {
            return new EstimateModel(entity);
        }

        #endregion

        #region Async Builders

        public override Task OnValidationTickElapsed()
        {
            // CanDelete and CanManageQuotes query the database, so raising these events on each
            // tick keeps the buttons in step with rows added or removed elsewhere.
            DeleteCommand.RaiseCanExecuteChanged();
            ManageQuotesCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion


        /// <inheritdoc />
        public override async void Add(object param)
        {
            // With no parameter, the factory-type setting decides the builder. The value
            // "sheetsfactory" selects "SheetsAdd", and every other value selects "CasesAdd".
            if (param is null)
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ? "SheetsAdd" : "CasesAdd";

            #region Addtypes

            EstimatesBuilderWindow estimatesBuilderWindow = null;

            switch (param.ToString())
            {
                case "CasesAdd":
                    estimatesBuilderWindow = new EstimatesBuilderWindow(new CasesLightEstimates());
                    break;
                case "CasesOpen":
                    // Opening a full estimate first asks the user to pick a BOM.
                    var bomsSearchListViewModel = new BomsSearchListViewModel(Window);
                    int? selectedBomId = await bomsSearchListViewModel.SelectItem();
                    // A null or zero id (for example, when the search is closed without a
                    // selection) returns without opening any window.
                    if (selectedBomId.IsNullOrZero())
                        return;

                    // The BOM is loaded by the selected id on this view model's DbContext, with
                    // its default includes.
                    estimatesBuilderWindow = new EstimatesBuilderWindow(new EstimatesBuilder(new BomModel(selectedBomId.Value, DbContext, BomModel.DefaultIncludes)));
                    break;
                case "SheetsAdd":
                    estimatesBuilderWindow = new EstimatesBuilderWindow(new SheetsLightEstimates());
                    break;
            }

            #endregion

            estimatesBuilderWindow.WindowState = WindowState.Maximized;
            estimatesBuilderWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(estimatesBuilderWindow, "Preventivo Veloce");
        }

        


        public override void Edit(EstimateModel model)
        {
            // The view receives only the entity id, not the model, and the window opens as a
            // dialog owned by this list's Window.
            var estimateView = new ViewWindow(new EstimateView(model.Entity.Id), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindowDialog(estimateView, Window, Resources.Estimates_EstimateView_Title_Label);
        }

        public override bool CanDelete(EstimateModel model)
        {
            // Deletion needs the base rule to allow it and a non-null model. Rows that are
            // soft-deleted do not block it. For example, an estimate whose only quote row has
            // IsDeleted set can still be deleted.
            if (base.CanDelete(model) && model != null)
            {
                bool hasActiveQuote = DbContext.QuoteRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);
                bool hasActiveSalesOrder = DbContext.SalesOrderRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);
                bool hasActiveProductionOrder = DbContext.ProductionOrderRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);

                return !hasActiveQuote && !hasActiveSalesOrder && !hasActiveProductionOrder;
            }

            return false;
        }

        public override void UndockEditableList(object param)
        {
            // The base behaviour runs first. Then a new maximized child window is opened that
            // hosts a fresh EstimatesEditableList with its own view model.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(
                    new EstimatesEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Estimates.Text");
        }

        public override void Delete(EstimateModel model)
        {
            // The model deletes itself through the shared DbContext. Filter then reloads the
            // current page so the removed row disappears.
            model.Delete(DbContext);
            Filter();
        }

        private bool CanManageQuotes(List<object> args)
        {
            // A null list means no parameter was bound, so the command stays disabled.
            if (args == null)
                return false;

            var model = args[1] as EstimateModel;
            // The BOM status comes from the first BomDetails row for the estimate's BOM. If there
            // is no such row, FirstOrDefault yields the type's default, and that value is passed
            // to CanCreateQuote.
            var bomStatusId = DbContext.BomDetails.Where(x => x.BomId == model.Entity.BomId).Select(x => x.BomStatusId).FirstOrDefault();
            bool isBomValid = BomStatusModel.CanCreateQuote(bomStatusId);

            if (isBomValid)
            {
                // These are the same three checks used by CanDelete. An estimate that is already
                // quoted or ordered cannot get a new quote.
                var hasActiveQuote = DbContext.QuoteRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);
                var hasActiveSalesOrder = DbContext.SalesOrderRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);
                var hasActiveProductionOrder = DbContext.ProductionOrderRows.Any(x => x.EstimateId == model.Entity.Id && !x.IsDeleted);

                return !hasActiveQuote && !hasActiveSalesOrder && !hasActiveProductionOrder;
            }

            return false;
        }

        private void ManageQuotes(List<object> args)
        {
            var model = args[1] as EstimateModel;
            var mode = args[0].ToString();
            // Any mode other than "Create" is treated as adding to an existing quote.
            var updateMode = mode != "Create";

            var quotesManagementViewModel = new QuotesManagementViewModel(new List<EstimateModel>() { model }, updateMode);
            // Only one estimate is passed in, and it is flagged so the management view model acts
            // on it.
            quotesManagementViewModel.EstimateModels.First().ToManage = true;
   
            // In create mode the quote is produced at once without showing any window. The view
            // model is then disposed, and QuoteRow is re-notified so the row updates.
            if (!updateMode)
            {
                quotesManagementViewModel.Manage();
                quotesManagementViewModel.Dispose();
                model.NotifyPropertyChanged("QuoteRow");
                return;
            }

            var quotesManagementUserControl = new QuotesManagement();
            quotesManagementUserControl.DataContext = quotesManagementViewModel;

            Child quotesManagement = new Child(quotesManagementUserControl);
            // The add-to-quote dialog has a fixed 500 by 500 size, is centred on screen, and has
            // no maximize/restore button.
            quotesManagement.SetStaticDimensions(500, 500);
            quotesManagement.ShowMaxRestoreButton = false;
            quotesManagement.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            quotesManagement.WindowState = WindowState.Normal;

            string title = mode.ToString() == "Create" ? Resources.Entities_Estimate_Properties_CreateQuote_Label : Resources.Entities_Estimate_Properties_AddToQuote_Label;
            // The callback re-notifies QuoteRow when the dialog closes, so the list row shows the
            // quote that was chosen or created.
            WindowsManager.OpenWindowDialog(quotesManagement, Window, title, () => { model.NotifyPropertyChanged("QuoteRow"); });
        }

        private void OpenEstimateNotesSummary(int? param)
        {
            // With no estimate id, nothing is opened.
            if (param.HasValue)
            {
                // The estimate is reloaded by id with its default includes. Its entity and the
                // shared DbContext are handed to the fixed 800 by 800 notes summary.
                using (var model = new EstimateModel(param.Value, DbContext, EstimateModel.DefaultIncludes))
                {
                    EstimateNotesSummary estimateNotesSummary = new EstimateNotesSummary(model.Entity, DbContext);
                    estimateNotesSummary.Width = 800;
                    estimateNotesSummary.Height = 800;

                    Child window = new Child(estimateNotesSummary);
                    WindowsManager.OpenWindow(window, "Entities.Estimates.Properties.NotesSummary.Label");
                }
            }
        }

        #endregion
    }
}
