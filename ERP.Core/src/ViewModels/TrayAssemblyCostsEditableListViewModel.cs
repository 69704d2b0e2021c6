/*
 * Drives the paginated, editable list of tray assembly costs and its synchronisation with a remote
 * DynaConnect service. The constructor connects a filter view model that calls Filter. It then
 * builds a query over the tray assembly costs with their supplier, product, tool family and
 * customer included, adds a sorter and a paginator, and shares that paginator with the export view
 * model before starting to build the list. Add, Edit, Delete and Undock open windows or dialogs
 * that refer back to this view model. The sync command runs either a pull from the service or a
 * push to it, chosen by TrayAssemblyHelper.IsTrayAssembly.
 */
using DynaConnect.CDM.Requests.TrayAssemblyCosts;
using DynaConnect.CDM.Requests.Authentication;
using DynaConnect.CDM.Objects;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.TrayAssemblyCosts;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TrayAssemblyCosts;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Queries;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Core.ViewModels
{
    public class TrayAssemblyCostsEditableListViewModel : BaseEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        private DelegateCommand _trayAssemblySyncCommand;

        public DelegateCommand TrayAssemblySyncCommand
        {
            get
            {
                // The command is created only while CanDispose is false; otherwise the getter
                // returns the cached value, which is null if it was never read before.
                if (_trayAssemblySyncCommand == null && !CanDispose)
                {
                    // The returned Task is not awaited here; failures inside the sync routines are
                    // caught within TrayAssemblySync(param).
                    _trayAssemblySyncCommand = new DelegateCommand(param => TrayAssemblySync(param), param => CanTrayAssemblySync(param));
                }
                return _trayAssemblySyncCommand;
            }
        }

        private System.Windows.Controls.UserControl _editableListActions;

        public override System.Windows.Controls.UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new TrayAssemblyCostsEditableListActions();
                }
                return _editableListActions;
            }
        }

        public TrayAssemblyCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new TrayAssemblyCostsFilterViewModel(() =>
            {
                Filter();
            });

            var navigationExpressions = new List<string>()
            {
                { "Supplier" },
                { "Product" },
                { "ToolFamily" },
                { "Customer" }
            };
            var queryBuilder = new QueryBuilder<TrayAssemblyCost>(DbContext.TrayAssemblyCosts, includes: navigationExpressions);
            // A condition that is always true, so the default filters match every row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);


            // Positions 0 to 5 match the displayed columns and the export field indices: supplier,
            // customer, product, tool family, assembly cost, transport cost.
            var defaultSortableFields = new List<SortableField<TrayAssemblyCost>>()
            {
                new SortableField<TrayAssemblyCost>(entity => null), // supplier name: shown, not sortable
                new SortableField<TrayAssemblyCost>(entity => null), // customer name: shown, not sortable
                new SortableField<TrayAssemblyCost>(entity => entity.Product.Code),
                new SortableField<TrayAssemblyCost>(entity => entity.ToolFamily.Code),
                new SortableField<TrayAssemblyCost>(entity => entity.AssemblyCost),
                new SortableField<TrayAssemblyCost>(entity => entity.TransportCost),
            };
            var defaultSorter = new Sorter<TrayAssemblyCost>(defaultSortableFields);
            Paginator = new Paginator<TrayAssemblyCost>(queryBuilder, 15, 7, defaultSorter);

            // The export view model gets this same paginator instance.
            DynaExportViewModel = new TrayAssemblyCostsExportViewModel((Paginator as Paginator<TrayAssemblyCost>));

            // Not awaited, so the constructor returns before the list is filled; it runs only
            // after Paginator and FilterViewModel have been assigned.
            BuildListAsync(ModelBuilder);
        }

        public override TrayAssemblyCostModel ModelBuilder(TrayAssemblyCost entity)
        {
            return new TrayAssemblyCostModel(entity);
        }

        public override void Add(object param)
        {
            // The add form receives this list view model and a model wrapping a new, unsaved
            // entity.
            WindowsManager.OpenWindow(new AddWindow(new TrayAssemblyCostAdd(this, new TrayAssemblyCostModel(new TrayAssemblyCost())), false), "TrayAssemblyCosts.TrayAssemblyCostAdd.Title.Label");
        }

        public override void Edit(TrayAssemblyCostModel model)
        {
            // Only the entity Id is passed to the edit form, not the row model.
            WindowsManager.OpenWindow(new EditWindow(new TrayAssemblyCostEdit(this, model.Entity.Id), false), "TrayAssemblyCosts.TrayAssemblyCostEdit.Title.Label");
        }

        public override void Delete(TrayAssemblyCostModel model)
        {
            // The delete view model keeps this list so it can call Filter on it after deleting.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = new TrayAssemblyCostDeleteViewModel(this, model),
            }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // The undocked window hosts a new TrayAssemblyCostsEditableList that creates its own
            // view model, so it does not share paging or filter state with this one.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new TrayAssemblyCostsEditableList()))
            { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual, },
                "Views.MainWindow.Menu.Items.TrayAssemblyCosts.Text");
        }

        private bool CanTrayAssemblySync(object param)
        {
            // Enables the command only when the integration is active; which direction runs is
            // decided afterwards by IsTrayAssembly.
            return TrayAssemblyHelper.IsActive;
        }

        /// <summary>
        /// Both directions are attempted in order, but each checks IsTrayAssembly, so only one of
        /// them does any work. Exceptions are caught so the progress dialog is always closed, then shown.
        /// </summary>
        private async Task TrayAssemblySync(object param)
        {
            var progressDialog = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, settings: null);
            // Set to indeterminate because neither sync routine reports progress.
            progressDialog.SetIndeterminate();
            Exception syncError = null;
            try
            {
                await TrayAssemblySync();
                await NotTrayAssemblySync();
            }
            catch (Exception ex)
            {
                syncError = ex;
            }
            await progressDialog.CloseAsync();
            if (syncError != null)
            {
                await DialogManager.ShowMessageAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, syncError.Message);
            }
        }

        /// <summary>
        /// Pull direction: after authenticating, fetches the remote rows for this installation's
        /// supplier code. Each row is decoded and passed to GetId together with one shared database
        /// context, and GetId's return value is discarded.
        /// </summary>
        public static async Task TrayAssemblySync()
        {
            if (TrayAssemblyHelper.IsTrayAssembly)
            {
                var response = await global::DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);
                // A null response ends the routine without raising any error.
                if (response != null)
                {
                    // This runs only inside the IsTrayAssembly branch, so the second filter value
                    // is always "true".
                    List<RequestFilter> filters = new List<RequestFilter>()
                    {
                        new RequestFilter("supplierCode", TrayAssemblyHelper.TrayAssemblyCode),
                        new RequestFilter("isFromTrayAssembly", TrayAssemblyHelper.IsTrayAssembly ? "true" : "false")
                    };
                    var sheetCatalogRowTrayAssemblys = await global::DynaConnect.CDM.Requests.TrayAssemblyCosts.Helper.TryGetMany(filters);
                    if (sheetCatalogRowTrayAssemblys.Any())
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Lazy loading makes navigation properties load on first access
                            // through this context.
                            dbContext.Configuration.LazyLoadingEnabled = true;
                            foreach (var sheetCatalogRowTrayAssembly in sheetCatalogRowTrayAssemblys)
                            {
                                // Each row's work is awaited before the next starts, so the shared
                                // context, which is not thread-safe, is used by only one thread at
                                // a time.
                                await Task.Run(() =>
                                {
                                    TrayAssemblyCostMelsaNexParser.GetId(TrayAssemblyCostMelsaNexParser.DecodeForAssembly(sheetCatalogRowTrayAssembly), dbContext);
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Push direction: after authenticating, reads every non-deleted cost whose supplier is
        /// flagged as tray assembly and sends the rows upstream in batches.
        /// </summary>
        public static async Task NotTrayAssemblySync()
        {
            if (!TrayAssemblyHelper.IsTrayAssembly)
            {
                var response = await global::DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);
                if (response != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = true;
                        var sheetCatalogRowTrayAssemblys = await dbContext.TrayAssemblyCosts.Where(x => !x.IsDeleted && x.Supplier.IsTrayAssembly).ToListAsync();
                        // Splits the rows into batches of 50, so 120 rows give batches of 50, 50
                        // and 20, each encoded and sent by its own call.
                        foreach (var sheetCatalogRowTrayAssemblyChunk in sheetCatalogRowTrayAssemblys.ChunkBy(50))
                        {
                            // Batches are sent one at a time, and the result of TryCreateMany is
                            // not checked.
                            await global::DynaConnect.CDM.Requests.TrayAssemblyCosts.Helper.TryCreateMany(TrayAssemblyCostMelsaNexParser.EncodeMany(sheetCatalogRowTrayAssemblyChunk.AsQueryable()));
                        }
                    }
                }
            }
        }
    }
}
