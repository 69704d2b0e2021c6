/*
 * Drives the editor for an outbound product transaction and produces its printable documents.
 * Search lists for carrier, sub-carrier, trip, customers, supplier and linked transaction are
 * built lazily from the entity's current foreign keys, and the transaction type decides whether
 * export and send are offered. Export writes the transport document, stores it as an attachment
 * and saves the shared database context, then writes a quality document for rows that need one and
 * opens both files. Send writes a single copy without storing it and opens a mail window with it
 * attached. Close undoes every pending change in the shared App.DatabaseContext.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using FluentValidation;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionViewViewModel : BaseViewViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Fields

        /// <summary>
        /// Backing fields for the search lists; each stays null until its property is first read
        /// and then keeps that instance.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;

        private TripsSearchListViewModel _tripsSearchListViewModel;

        private CarriersSearchListViewModel _subCarriersSearchListViewModel;

        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;

        private CustomersSearchListViewModel _customersSearchListViewModel;

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;

        private AppearancesEditableListViewModel _appearancesEditableListViewModel;

        private bool _canSaveTransaction;

        private DelegateCommand _updateRowsRecapCommand;


        #endregion Fields

        #region Properties

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                // Built on first read, seeded with the current CarrierId or 0 when the entity has
                // none; later changes to CarrierId do not rebuild it.
                if (_carriersSearchListViewModel == null)
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId ?? 0, Window);
                return _carriersSearchListViewModel;
            }
            set
            {

                _carriersSearchListViewModel = value;
            }
        }

        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                    _tripsSearchListViewModel = new TripsSearchListViewModel(Model.Entity.TripId ?? 0, Window);
                return _tripsSearchListViewModel;
            }
            set
            {

                // This setter raises a change notification, so a view bound to the trips list
                // picks up a replaced instance.
                _tripsSearchListViewModel = value;
                NotifyPropertyChanged("TripsSearchListViewModel");
            }
        }

        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                // A second, independent carrier list, seeded from SubCarrierId rather than
                // CarrierId.
                if (_subCarriersSearchListViewModel == null)
                    _subCarriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.SubCarrierId ?? 0, Window);
                return _subCarriersSearchListViewModel;
            }
            set
            {

                _subCarriersSearchListViewModel = value;
            }
        }

        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                // The invoice customer and the customer each get their own list instance, seeded
                // from InvoiceCustomerId and CustomerId respectively.
                if (_invoiceCustomersSearchListViewModel == null)
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                return _invoiceCustomersSearchListViewModel;
            }
            set
            {

                _invoiceCustomersSearchListViewModel = value;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);
                return _customersSearchListViewModel;
            }
            set
            {

                _customersSearchListViewModel = value;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);
                return _suppliersSearchListViewModel;
            }
            set
            {

                _suppliersSearchListViewModel = value;
            }
        }

        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                // Seeded with the linked transaction's id, or 0 when there is no link.
                if (_linkedProductTransactionsSearchListViewModel == null)
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId ?? 0, Window);
                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {

                _linkedProductTransactionsSearchListViewModel = value;
                NotifyPropertyChanged("LinkedProductTransactionsSearchListViewModel");
            }
        }

        public AppearancesEditableListViewModel AppearancesEditableListViewModel
        {
            get
            {
                // Unlike the search lists, this one is not seeded from any entity value.
                if (_appearancesEditableListViewModel == null)
                    _appearancesEditableListViewModel = new AppearancesEditableListViewModel(false);
                return _appearancesEditableListViewModel;
            }
        }

        private TransactionTypeModel _transactionTypeModel {get; set;}
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Wraps the entity's TransactionType once; the constructor reads it, so it
                // reflects the type held at construction time.
                _transactionTypeModel ??= new(Model.Entity.TransactionType);
                return _transactionTypeModel;
            }
            set
            {

                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        private System.Collections.Generic.List<TransactionType> _transactionTypesList { get; set; }

        public System.Collections.Generic.List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    // The outbound treatment id comes from application settings, so only
                    // transaction types with that TreatmentId are offered.
                    var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                    // Assigned through the property so the change notification fires; the query
                    // against the shared context runs once per view model.
                    TransactionTypesList = App.DatabaseContext.TransactionTypes.Where(x => x.TreatmentId == treatmentId).ToList();
                }
                return _transactionTypesList;
            }
            set
            {
                _transactionTypesList = value;
                NotifyPropertyChanged("TransactionTypesList");
            }
        }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                if (_stateComboBoxViewModel == null)
                    _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");
                return _stateComboBoxViewModel;
            }
        }
        
        
        public bool CanSaveTransaction
        {
            get { return _canSaveTransaction; }
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }

        /// <summary>
        /// Created once on first read; the command parameter is ignored.
        /// </summary>
        public DelegateCommand UpdateRowsRecapCommand => _updateRowsRecapCommand ??= new DelegateCommand((param) =>
        {
            UpdateRowsRecap();
        });


        #endregion Properties

        #region Constructors

        public OutboundProductTransactionViewViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model) : base(editableListViewModel, model)
        {
            Model.ReloadHolderNavigationProperty();
            // Export and send are switched on only for printable types; otherwise they keep
            // whatever the base class set.
            if (TransactionTypeModel.Entity.ShouldBePrinted)
            {
                IsExportEnabled = true;
                IsSendEnabled = true;
            }
        }

        #endregion Constructors

        #region Methods
        public override void Close()
        {
            // Invoke is synchronous, so the dialog is closed before the context is reverted below.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            // Materialized first so the state changes in the loop don't alter the sequence being
            // enumerated; this covers every pending entry in App.DatabaseContext, not only those
            // of this transaction.
            var changedEntriesCopy = App.DatabaseContext.ChangeTracker.Entries()
            .Where(x => x.State != System.Data.Entity.EntityState.Unchanged)
            .ToList();


            foreach (var entry in changedEntriesCopy)
            {
                switch (entry.State)
                {
                    // Modified entities get their original values back before being marked
                    // Unchanged, so in-memory objects match the database again.
                    case System.Data.Entity.EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    // Marking a deleted entity Unchanged cancels the pending delete.
                    case System.Data.Entity.EntityState.Deleted:
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    // Added entities never reached the database, so they are detached rather than
                    // reverted.
                    case System.Data.Entity.EntityState.Added:
                        entry.State = System.Data.Entity.EntityState.Detached;
                        break;
                    default:
                        break;
                }
            }
        }
        private void UpdateRowsRecap()
        {
            // Raising the notification makes bindings re-read RowsRecap, which recomputes it from
            // the current rows.
            Model.NotifyPropertyChanged(nameof(Model.RowsRecap));
        }

        public override async Task Export()
        {
            // The progress dialog is not cancelable and has no title or message; it only blocks
            // the window while files are generated.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            int despatchAdviceValue;
            Customer customer;
            Destination destination;
            try
            {
                despatchAdviceValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookCustomerAddressTypes:DespatchAdviceValue");
                using (var scopedDatabase = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    customer = scopedDatabase.Customers.Include(x => x.AddressBooks).Where(x => x.Id == Model.Entity.CustomerId).AsNoTracking().FirstOrDefault();
                    destination = scopedDatabase.Destinations.Include(x => x.AddressBooks).Where(x => x.Id == Model.Entity.DestinationId).AsNoTracking().FirstOrDefault();
                }
            }
            catch(Exception)
            {

            }
            

            List<string> generatedFilesPath = new();
            // The main document is built without prices and as a non-sendable copy, so it is
            // stored as an attachment and pallets are exported.
            generatedFilesPath.Add(await _export(false, shouldSeePrice: false, callback: null));
            // Returns an empty string when no row needs a quality document, so the path is added
            // only when something was generated.
            var exportQualityPath = await _exportQuality(sendableCopy: true, callback: null);
            if (!string.IsNullOrEmpty(exportQualityPath))
                generatedFilesPath.Add(exportQualityPath);
            
            // The loader is closed before the generated files are opened.
            await loader.CloseAsync();
            ProcessExtensions.StartAll(generatedFilesPath);
        }

        private async Task<string> _exportQuality(bool sendableCopy = false, System.Action<string> callback = null)
        {
            #region Export
            try
            {
                // The carrier is loaded onto the entity so the exported data carries it.
                if (!Model.Entity.CarrierId.IsNullOrZero())
                    Model.Entity.Carrier = App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                var allRowsWithCQ = new ObservableCollection<ProductTransactionRowModel>();
                foreach (var row in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                {
                    // Keeps rows whose BOM detail requires a quality document, except BOMs of Type
                    // 1; rows without a BomDetail are skipped. For example, a row with IsCqNeeded
                    // true and Bom.Type 2 is kept, one with Bom.Type 1 is not.
                    if (row.BomDetail != null && row.BomDetail.IsCqNeeded && row.BomDetail.Bom.Type != 1)
                        allRowsWithCQ.Add(row);
                }
                // Empty string means nothing to export, while null is returned on failure.
                if (allRowsWithCQ.Count == 0)
                    return string.Empty;
                var modelsListCopy = new System.Collections.Generic.List<ProductTransactionRowModel>(allRowsWithCQ);
                PdfExporter<ProductTransaction> exporter = new()
                {
                    DataSource = modelsListCopy
                };
                // The quality template is found by the name of its type item, "QualityDocument".
                var pdfTemplateEntity = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityDocument");
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);
                Progress<int> progress = new Progress<int>();
                // No base path is passed, unlike the main export, which writes under the
                // attachment type's folder.
                var filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, null, null, progress);
                return filename;
            }
            catch (Exception ex)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex);
                return null;
            }
            #endregion Export
        }

        private async Task<string> _export(bool sendableCopy = false, bool shouldSeePrice = false, System.Action<string> callback = null)
        {
            #region Export
            try
            {
                // ShouldSeePrice stays on the model after the export, so it affects later renders
                // of the same model.
                Model.ShouldSeePrice = shouldSeePrice;
                // The deposit is loaded with City and its Province through the include path
                // "City.Province" so the template can print the full address.
                if (!((int?)Model.Entity.DepositId).IsNullOrZero())
                    Model.Entity.Deposit = App.DatabaseContext.Deposits.Include(nameof(Deposit.City) + "." + nameof(City.Province)).First(x => x.Id == Model.Entity.DepositId);
                if (!Model.Entity.CarrierId.IsNullOrZero())
                    Model.Entity.Carrier = App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                if (!Model.Entity.TripId.IsNullOrZero())
                    Model.Entity.Trip = App.DatabaseContext.Trips.First(x => x.Id == Model.Entity.TripId);
                #region Copies
                System.Collections.Generic.IEnumerable<ProductTransactionModel> copies;
                // A sendable copy is always a single copy, whatever the transport type says.
                if (sendableCopy)
                {
                    copies = new System.Collections.Generic.List<ProductTransactionModel>()
                    {
                        Model
                    };
                }
                else if (!Model.Entity.TransportTypeId.IsNullOrZero())
                {
                    Model.Entity.TransportType ??= App.DatabaseContext.TransportTypes.First(x => x.Id == Model.Entity.TransportTypeId);
                    // The transport type defines how many copies to print and their labels; for
                    // example, CopiesDescriptions "A;B" splits into two descriptions passed with
                    // CopiesNumber to MakeDdtCopiesFor.
                    var copiesNumber = Model.Entity.TransportType.CopiesNumber;

                    var copiesDescriptions = Model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();
                    copies = Model.MakeDdtCopiesFor(copiesDescriptions, copiesNumber);
                }
                else
                {
                    copies = new System.Collections.Generic.List<ProductTransactionModel>()
                    {
                        Model
                    };
                }


                #endregion Copies

                PdfExporter<ProductTransaction> exporter = new()
                {
                    DataSource = copies
                };
                PdfTemplate pdfTemplate = null;
                // A template set on the transaction type wins; otherwise the one whose type item
                // is named "ProductTransaction" is used.
                if (!TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.Id == TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate);
                // The attachment type gives both the output folder and the type of the stored
                // attachment; when missing, the folder passed is null.
                var attachmentType = App.DatabaseContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");
                Progress<int> progress = new Progress<int>();
                var filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, null, progress);

                // Page numbering uses the number of copies, so with three copies each copy is
                // numbered within the same file.
                PdfUtils.SetPageNumbers(filename, copies.Count(), App.Resources);
                // Only a non-sendable export is stored as an attachment and triggers pallet
                // export.
                if (!sendableCopy)
                {
                    if (attachmentType == null)
                    {
                        // The warning is queued on the UI thread because this code runs after an
                        // await.
                        await Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction");
                        });
                    }
                    else
                    {
                        var attachment = AttachmentModel.Build(filename, attachmentType.Id);
                        Model.AddAttachment(App.DatabaseContext, attachment);
                        // Saving the shared context persists every pending change in it, not only
                        // the attachment, so Close can no longer revert those edits.
                        await App.DatabaseContext.SaveChangesAsync();
                    }
                    NotifyPropertyChanged(nameof(Model));
                    // New pallets are exported only after the attachment has been handled and the
                    // model change notified.
                    Model.ExportNewPallets();
                }
                return filename;
            }
            catch (Exception ex)
            {
                // Any failure is reported in the snackbar and returns null instead of a path.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex);
                return null;
            }
            #endregion Export
        }

        public async override void Send()
        {
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            // A sendable export produces one copy and stores no attachment, so sending leaves the
            // database untouched.
            var generatedFilePath = await _export(sendableCopy: true);
            await loader.CloseAsync();
            _sendEmail(generatedFilePath);
        }

        private void _sendEmail(string attachmentPath, string dialogHostIdentifier = null)
        {
            // The model builds the email around the generated file, which is then shown in a mail
            // window opened as a dialog over this window.
            EmailModel email = Model.BuildEmail(attachmentPath);

            WindowsManager.OpenWindowDialog(new MailWindow(email), Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        #endregion Methods
    }

    /// <summary>
    /// Holds main and alternative quantities, both ordered and delivered, with their unit codes and
    /// the number of decimals used for prices.
    /// </summary>
    public struct TotalItem
    {
        public decimal MainQuantity { get; set; }

        public decimal AlternativeQuantity { get; set; }

        public decimal DeliveredQuantity { get; set; }

        public decimal AlternativeDeliveredQuantity { get; set; }

        public string UnitCode { get; set; }

        public string AlternativeUnitCode { get; set; }

        public int PriceDecimalsNumber { get; set; }
    }
}
