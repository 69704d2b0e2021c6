/*
 * Paged, sortable list of transport costs with add, edit, delete, undock, Excel export and a bulk
 * duplicate that copies selected costs to another supplier. The constructor wires a filter view
 * model, a query builder that includes province, supplier and vehicle type, a default sort and a
 * paginator, and then starts the list build. Add and edit open separate windows, while delete
 * shows a confirmation dialog. Export flattens each cost into one row per extension, using the
 * helper entity and model declared at the end.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.TransportCosts;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TransportCosts;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class TransportCostsEditableListViewModel : BaseEditableListViewModel<TransportCostModel, TransportCost>
    {
        private DelegateCommand _duplicateSelectedCostsCommand = null;
        /// <summary>
        /// Cached actions control, built on first access with this view model passed to it.
        /// </summary>
        private UserControl _editableListSelectableActions = null;
        public DelegateCommand DuplicateSelectedCostsCommand
        {
            get
            {
                // The command is created only while CanDispose is false; once CanDispose is true
                // and nothing was created yet, the getter returns null.
                if (_duplicateSelectedCostsCommand is null && !CanDispose)
                {
                    _duplicateSelectedCostsCommand = new DelegateCommand(param => this.DuplicateSelectedCosts(), param => this.CanDuplicateSelectedCosts());
                }

                return _duplicateSelectedCostsCommand;
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions is null)
                {
                    _editableListSelectableActions = new TransportCostsEditableListSelectableActions(this);
                }

                return _editableListSelectableActions;
            }
        }

        public TransportCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model receives a callback that calls this list's Filter.
            FilterViewModel = new TransportCostsFilterViewModel(() => this.Filter());

            // nameof only yields the member name string, so taking VehicleType from
            // TransportCostExtensionModel still gives "VehicleType" as the include path.
            List<string> includes = new List<string>() { nameof(TransportCostModel.Province), nameof(TransportCostModel.Supplier), nameof(TransportCostExtensionModel.VehicleType) };
            IQueryBuilder<TransportCost> queryBuilder = new QueryBuilder<TransportCost>(DbContext.TransportCosts, includes: includes);
            // An always-true predicate, so this default condition excludes no transport cost.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Default sort fields in this order: cost, province name descending, supplier Name1,
            // and vehicle type description.
            List<SortableField<TransportCost>> defaultSortableFields = new List<SortableField<TransportCost>>
            {
                { new SortableField<TransportCost>(entity => entity.Cost) },
                { new SortableField<TransportCost>(entity => entity.Province.Name, SortDirection.Descending) },
                { new SortableField<TransportCost>(entity => entity.Supplier.Name1) },
                { new SortableField<TransportCost>(entity => entity.VehicleType.Description) }
            };

            Sorter<TransportCost> sorter = new Sorter<TransportCost>(defaultSortableFields);

            Paginator = new Paginator<TransportCost>(queryBuilder, sorter: sorter);

            // The returned task is not awaited, so construction finishes without waiting for the
            // list; ModelBuilder turns each loaded entity into a model.
            BuildListAsync(ModelBuilder);
        }

        public override TransportCostModel ModelBuilder(TransportCost entity) => new TransportCostModel(entity);

        public override void Add(object param)
        {
            // The add control gets this list and a model wrapping a blank TransportCost.
            DynaWindow addTransportCostWindow = new AddWindow(new TransportCostAdd(this, new TransportCostModel(new TransportCost())));
            WindowsManager.OpenWindow(addTransportCostWindow, "TransportCosts.TransportCostAdd.Title.Label");
        }

        public override void Edit(TransportCostModel model)
        {
            // Only the entity id is passed, not the row's model instance.
            DynaWindow editTransportCostWindow = new EditWindow(new TransportCostEdit(this, model.Entity.Id));
            WindowsManager.OpenWindow(editTransportCostWindow, "TransportCosts.TransportCostEdit.Title.Label");
        }

        public override void Delete(TransportCostModel model)
        {
            // The dialog's DataContext is a delete view model holding this list and the row's
            // model.
            ConfirmDeletionDialog dialog = new ConfirmDeletionDialog() { DataContext = new TransportCostDeleteViewModel(this, model) };

            ShowDialog(dialog.BuildContentPresenterTemplate());
        }

        public override void UndockEditableList(object param)
        {
            // The base behaviour runs first; then a maximized, manually sized child window hosts a
            // new list control.
            base.UndockEditableList(param);

            // Window
            string windowTitle = "Views.MainWindow.Menu.Items.TransportCosts.Text";
            DynaWindow dynaWindow = new Child(new TransportCostsEditableList().BuildContentPresenterTemplate()) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(dynaWindow, windowTitle);
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanDuplicateSelectedCosts on every validation tick so the command's
            // enabled state follows the current selection.
            DuplicateSelectedCostsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public bool CanDuplicateSelectedCosts()
        {
            // True only when the list loaded successfully and at least one model is selected; "is
            // true" turns a null Result into false.
            return ModelsListAsync.IsSuccessfullyCompleted
                && ModelsListAsync.Result?.Any(x => x.IsSelected) is true;
        }

        public async void DuplicateSelectedCosts()
        {
            // Nothing can be duplicated until the list has loaded.
            if (!ModelsListAsync.IsSuccessfullyCompleted)
            {
                return;
            }

            SuppliersSearchListViewModel suppliersEditableListViewModel = new SuppliersSearchListViewModel();
            // Deleted suppliers are kept out of the picker.
            suppliersEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
            int newSupplierId = await suppliersEditableListViewModel.SelectItem();
            // newSupplierId is a non-null int, so this check can only catch zero, which is taken
            // as no choice and ends the method.
            if (((int?)newSupplierId).IsNullOrZero())
            {
                return;
            }

            // A new context on the selected connection string covers the lookup and every copy,
            // and is disposed when the using block ends.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Supplier supplier = dbContext.Suppliers.Where(x => x.Id == newSupplierId).FirstOrDefault();
                if (supplier is null)
                {
                    // The chosen supplier was not found, so the method ends without a message.
                    return;
                }

                // Show Confirmation Dialog.
                MetroDialogSettings dialogResultSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text") as string,
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") as string
                };

                // Resulting text has the form "<message> (<supplier label> <Name1>)".
                string message = App.Resources.GetByKey("Dialogs.ConfirmDuplicateSelectedCostsDialog.Message.Text") + " (" + App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label") + " " + supplier.Name1 + ")";
                MessageDialogResult dialogResult = await CurrentWindow.ShowMessageAsync(message, string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogResultSettings);
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    // The selected models are copied into a fixed list before any save runs.
                    List<TransportCostModel> list = new List<TransportCostModel>(ModelsListAsync.Result.Where(x => x.IsSelected).ToList());
                    foreach (TransportCostModel transportCostModel in list)
                    {
                        // Duplicate receives this method's context, and the copy gets the new
                        // supplier before SaveChanges. Saving inside the loop commits each copy on
                        // its own, so an exception part-way leaves the earlier copies stored.
                        TransportCost newTransportCost = transportCostModel.Duplicate(dbContext);
                        newTransportCost.SupplierId = newSupplierId;
                        dbContext.SaveChanges();
                    }

                    // Filter runs once, after all copies have been saved.
                    Filter();
                }
            }
        }

        #region IEditableListExcelExporter Members

        /// <summary>
        /// Export availability depends only on the Excel export permission.
        /// </summary>
        public override bool IsExportEnabled => this.CanExportExcelPermission;

        public override void Export()
        {
            ObservableCollection<TransportCostExportModel> transportCostExports = new ObservableCollection<TransportCostExportModel>();
            // Every entity the query builder's Query yields is loaded into memory before rows are
            // built.
            List<TransportCost> query = Paginator.QueryBuilder.Query.ToList();

            // Each cost gives one row per extension, or a single row with a null extension; a cost
            // with two extensions yields two rows, one with none yields one.
            foreach (TransportCostModel costModel in query.Select(x => new TransportCostModel(x)))
            {
                if (costModel.TransportCostExtensionModels.Any())
                {
                    foreach (TransportCostExtensionModel costExtensionModel in costModel.TransportCostExtensionModels)
                    {
                        transportCostExports.Add(new TransportCostExportModel(new TransportCostExport(costModel, costExtensionModel)));
                    }
                }
                else
                {
                    transportCostExports.Add(new TransportCostExportModel(new TransportCostExport(costModel, null)));
                }
            }

            TransportCostsExportViewModel viewModel = new TransportCostsExportViewModel(transportCostExports);
            DynaExportWindow exportExcelWindow = new DynaExportWindow(viewModel);
            // Opened as a dialog owned by this list's window under a fixed title.
            WindowsManager.OpenWindowDialog(exportExcelWindow, this.Window, "EXPORT EXCEL");
        }

        #endregion IEditableListExcelExporter Members
    }

    /// <summary>
    /// Flattened export row pairing a transport cost with at most one of its extensions; the
    /// extension may be null.
    /// </summary>
    public class TransportCostExport : BaseEntity
    {
        public TransportCostModel TransportCostModel { get; set; }
        public TransportCostExtensionModel TransportCostExtensionModel { get; set; }
        public decimal Cost
        {
            // With no extension this is the base cost; otherwise it is base plus extension, so
            // cost 100 with extension 15 gives 115.
            get => TransportCostExtensionModel is null
                ? this.TransportCostModel.Entity.Cost
                : this.TransportCostModel.Entity.Cost + this.TransportCostExtensionModel.Entity.Extension;
        }

        public TransportCostExport(TransportCostModel transportCostModel, TransportCostExtensionModel transportCostExtensionModel) : base()
        {
            TransportCostModel = transportCostModel;
            TransportCostExtensionModel = transportCostExtensionModel;
        }
    }

    /// <summary>
    /// Wraps an export row in BaseModel and adds nothing of its own.
    /// </summary>
    public class TransportCostExportModel : BaseModel<TransportCostExport, IGenericTable<ITableField>> 
    {
        public TransportCostExportModel(TransportCostExport tripExport) : base(tripExport)
        {
        }
    }
}
