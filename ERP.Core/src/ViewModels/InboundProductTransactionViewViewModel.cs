/*
 * Backs the view dialog for an inbound product transaction, giving the screen lookup lists, combo
 * sources and commands built from the transaction entity held in Model. Each lookup list is
 * created once, on first access, and starts on the id the entity holds at that moment. A handler
 * on the entity's PropertyChanged keeps the destinations lookup tied to the current customer.
 * Closing the dialog reverts every pending change in the shared App.DatabaseContext. Export
 * renders the transaction to a PDF from a stored template and opens the file.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using AppSettings = ERP.Domain.Components.AppSettings;

namespace ERP.Core.ViewModels
{
    public class InboundProductTransactionViewViewModel : BaseViewViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region PROPERTIES

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private CarriersSearchListViewModel _subCarriersSearchListViewModel;
        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;

        /// <summary>
        /// Built on first access from the entity's CarrierId; a null id becomes 0 through
        /// GetValueOrDefault. Later changes to CarrierId do not rebuild the list.
        /// </summary>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        { get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId.GetValueOrDefault(), Window);
                }

                return _carriersSearchListViewModel;
            }
        }

        /// <summary>
        /// Same lazy pattern as the carriers list, but starts on SubCarrierId, so two separate list
        /// instances can show different carriers.
        /// </summary>
        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                if (_subCarriersSearchListViewModel == null)
                {
                    _subCarriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.SubCarrierId.GetValueOrDefault(), Window);
                }

                return _subCarriersSearchListViewModel;
            }
        }

        /// <summary>
        /// Starts on the invoice customer, which is kept apart from the customer list below.
        /// </summary>
        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                {
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId.GetValueOrDefault(), Window);
                }

                return _invoiceCustomersSearchListViewModel;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), Window);
                }

                return _customersSearchListViewModel;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// Starts on the entity's LinkedProductTransactionId, or 0 when it is null.
        /// </summary>
        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel == null)
                {
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId.GetValueOrDefault(), Window);
                }

                return _linkedProductTransactionsSearchListViewModel;
            }
        }

        /// <summary>
        /// This list is keyed by the id of a CustomerDestination row, not by DestinationId. The row
        /// is found by matching both the destination and the customer. With no destination, the
        /// list is built with no starting selection.
        /// </summary>
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // Returning here skips the database lookup when there is no destination to
                    // resolve.
                    if (MathExtensions.IsNullOrZero(Model.Entity.DestinationId))
                    {
                        _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);

                        return _customersDestinationsSearchListViewModel;
                    }

                    // Uses a short-lived context on the selected connection string, so the lookup
                    // leaves nothing tracked in App.DatabaseContext.
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString)) 
                    {
                        CustomerDestination customerDestination = dbContext.CustomersDestinations
                            .Where(x => !x.IsDeleted 
                            && x.DestinationId == Model.Entity.DestinationId 
                            && x.CustomerId == Model.Entity.CustomerId
                            )
                            .AsNoTracking()
                            .FirstOrDefault();

                        // If no matching row exists, for example because the destination belongs
                        // to another customer or was deleted, the list starts on id 0.
                        _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, Window);
                    }
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        private List<TransactionType> _transactionTypesList { get; set; }
        /// <summary>
        /// Loaded once from App.DatabaseContext. It holds only the transaction types whose
        /// TreatmentId equals the inbound treatment id read from the app settings.
        /// </summary>
        public List<TransactionType> TransactionTypesList
        { get
            {
                if (_transactionTypesList == null)
                {
                    int treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");

                    _transactionTypesList = App.DatabaseContext
                        .TransactionTypes
                        .Where(x => x.TreatmentId == treatmentId)
                        .ToList();
                }

                return _transactionTypesList;
            }
        }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                if (_stateComboBoxViewModel == null)
                {
                    _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");
                }

                return _stateComboBoxViewModel;
            }
        }

        private DelegateCommand _updateRowsRecapCommand;
        /// <summary>
        /// The command ignores its parameter and only raises a change notice for Model.RowsRecap,
        /// so bindings read the recap again after the rows are edited.
        /// </summary>
        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    _updateRowsRecapCommand = new DelegateCommand(
                        (param) => UpdateRowsRecap());
                }

                return _updateRowsRecapCommand;
            }
        }

        #endregion

        #region MODEL PROPERTIES

        private TransactionTypeModel _transactionTypeModel { get; set; }
        /// <summary>
        /// The getter wraps the entity's TransactionType on first read. The setter swaps the
        /// wrapper and notifies the view, but it does not write the new value back to the entity.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                    _transactionTypeModel = new TransactionTypeModel(Model.Entity.TransactionType);

                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        #endregion

        public InboundProductTransactionViewViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model) : base(editableListViewModel, model)
        {
            IsExportEnabled = true;
            // Reloads the holder navigation property before the view binds to it.
            Model.ReloadHolderNavigationProperty();

            // Subscribing here is what lets onEntityPropertyChanged reset the destinations list
            // when the customer is changed in the view.
            Model.Entity.PropertyChanged += onEntityPropertyChanged;
        }

        /// <summary>
        /// When CustomerId changes, the current destination selection and loaded rows are dropped.
        /// A customer filter is then added to the destinations query, so the next search shows only
        /// that customer's destinations.
        /// </summary>
        private void onEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.Entity.CustomerId))
            {
                this.CustomersDestinationsSearchListViewModel.SelectedModel = null;
                this.CustomersDestinationsSearchListViewModel.ModelsList.Clear();
                // The lambda reads Model.Entity.CustomerId through the captured view model when
                // the query runs, not when the filter is added.
                this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
            }
        }

        /// <summary>
        /// Undoes every pending change in the shared App.DatabaseContext, not just this
        /// transaction, and then closes the dialog. Modified entries get their original values
        /// back, added entries are detached, and deleted entries are restored as unchanged.
        /// </summary>
        public override void Close()
        {
            var changedEntities = (App.DatabaseContext as DbContext).ChangeTracker.Entries()
                .Where(x => x.State != EntityState.Unchanged).ToList();
            foreach (var entry in changedEntities)
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        entry.State = EntityState.Unchanged;
                        break;
                    default: break;
                }
            }

            CloseDialog();
        }

        private void UpdateRowsRecap()
        {
            Model.NotifyPropertyChanged(nameof(Model.RowsRecap));
        }

        #region EXPORT

        /// <summary>
        /// Awaits the PDF export and discards the list of produced files.
        /// </summary>
        public override async Task Export()
        {
            await _exportRecap();
        }

        /// <summary>
        /// Produces one PDF from Model and the template whose type item is named
        /// "InboundProductTransaction", then opens it with the default handler. Returns the file
        /// path in a one-item list, or an empty list after any failure.
        /// </summary>
        private async Task<List<string>> _exportRecap()
        {
            ProgressDialogController loader = null;
            try
            {
                // The progress dialog is closed on success and also in the catch branch.
                loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty, false, null);
                // Indeterminate because the export reports no progress.
                loader.SetIndeterminate();
                var files = new List<string>();

                var exporter = new Domain.Components.Exporter.FormatExporter.PdfExporter<ProductTransaction>() { DataSource = Model };
                var template = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "InboundProductTransaction");
                var templateModel = new PdfTemplateModel(template);
                var file = await Domain.Components.Exporter.Exporter.ExportTask(exporter, templateModel);
                files.Add(file);
                // Process.Start on a file path opens it in the application associated with its
                // extension.
                Process.Start(file);
                await loader.CloseAsync();
                return files;
            }
            catch(Exception ex)
            {
                // The loader can still be null if showing the dialog itself failed.
                if (loader != null && loader.IsOpen)
                    await loader.CloseAsync();
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                return new List<string>();
            }
        }

        #endregion
    }
}
