/*
 * Drives the edit screen for a single purchase quote. It loads the quote, its rows, each row's
 * product and that product's group into the view's shared DbContext, and exposes lookup
 * dictionaries and search lists that are built on first use for the bindings. A successful save
 * can lead to a PDF export and a mail window, but only when a client body template exists. Two
 * commands act on the checked rows: one turns them into purchase requests or a purchase order, the
 * other copies row values onto the linked requirements and purchase requests. The validation tick
 * re-evaluates both commands.
 */
#region
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Core.UserControls.PurchaseRequestsView;
using ERP.Core.UserControls.RequirementsView;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.PurchaseQuoteRows;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using MahApps.Metro.Controls.Dialogs;
using Meziantou.Framework.Win32;
#endregion
namespace ERP.Core.ViewModels
{
    /// <summary>
    ///     Represents the view model of a purchase quote's edit view.
    /// </summary>
    public class PurchaseQuoteEditViewModel : BaseEditViewModel<PurchaseQuoteModel, PurchaseQuote>
    {
        #region Fields

        /// <summary>
        /// Guards Dispose so the supplier search list is disposed at most once; it is set on the
        /// first call whether or not disposing is true.
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Properties
        /// <summary>
        /// Backing field so one command instance is reused, which lets RaiseCanExecuteChanged reach
        /// the controls bound to it.
        /// </summary>
        private DelegateCommand _createOrderCommand;

        /// <summary>
        /// Runs CreateOrder when CanCreateOrder holds; availability is re-queried on each
        /// validation tick in OnValidationTickElapsed.
        /// </summary>
        public DelegateCommand CreateOrderCommand
        {
            get
            {
                return _createOrderCommand ?? (_createOrderCommand = new DelegateCommand(param => CreateOrder(),
                    param => CanCreateOrder()));
            }
        }

        /// <summary>
        /// Backing field so one command instance is reused, which lets RaiseCanExecuteChanged reach
        /// the controls bound to it.
        /// </summary>
        private DelegateCommand _approveSelectedRowsCommand;

        /// <summary>
        /// Invokes ApproveSelectedRows through the lambda when CanApproveSelectedRows holds;
        /// enablement is re-queried on each validation tick.
        /// </summary>
        public DelegateCommand ApproveSelectedRowsCommand
        {
            get
            {
                return _approveSelectedRowsCommand ?? (_approveSelectedRowsCommand = new DelegateCommand(param => ApproveSelectedRows(),
                    param => CanApproveSelectedRows()));
            }
        }

        /// <summary>
        ///     Gets the dynamic search list view model for suppliers.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Built on first access from the quote's SupplierId at that moment and this window; a
        /// later change to SupplierId does not rebuild it.
        /// </summary>
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                return _suppliersSearchListViewModel ??
                       (_suppliersSearchListViewModel =
                           new SuppliersDynaSearchListViewModel(Model.Entity.SupplierId, Window));
            }
        }
        
        /// <summary>
        ///     Gets the dynamic search list view model for deadlines.
        /// </summary>
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        /// <summary>
        /// A null DeadlineId is passed to the search list as 0.
        /// </summary>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                return _deadlinesDynaSearchListViewModel ??
                       (_deadlinesDynaSearchListViewModel =
                           new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId ?? 0, Window));
            }
        }

        /// <summary>
        ///     Gets the dictionary of carriage type combo items.
        /// </summary>
        private Dictionary<int, string> _carriageTypeComboItems;

        /// <summary>
        /// Loaded once for this view model from non-deleted carriage types, keyed by Id with "Code
        /// - Description" text; for example, code "A" with description "Port" shows "A - Port".
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                // The model is disposed right after the query, so the dictionary is a snapshot;
                // types added later appear only in a new view model.
                if (_carriageTypeComboItems == null)
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
#pragma warning disable 612
                        // Warning 612 (use of a member marked obsolete) is suppressed only around
                        // this GetEntities call.
                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
#pragma warning restore 612
                    }

                return _carriageTypeComboItems;
            }
        }

        /// <summary>
        ///     Gets the dictionary of transport type combo items.
        /// </summary>
        private Dictionary<int, string> _transportTypeComboItems;

        /// <summary>
        /// Same pattern as the carriage types: a one-time snapshot of non-deleted transport types,
        /// keyed by Id and showing "Code - Description".
        /// </summary>
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                    using (var transportTypeModel = new TransportTypeModel())
                    {
#pragma warning disable 612
                        _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
#pragma warning restore 612
                    }

                return _transportTypeComboItems;
            }
        }

        /// <summary>
        ///     Gets the dictionary of payment method combo items.
        /// </summary>
        private Dictionary<int, string> _paymentMethodComboItems;

        /// <summary>
        /// One-time snapshot of non-deleted payment methods, keyed by Id and showing "Code -
        /// Description".
        /// </summary>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                    using (var paymentMethodModel = new PaymentMethodModel())
                    {
#pragma warning disable 612
                        _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
#pragma warning restore 612
                    }

                return _paymentMethodComboItems;
            }
        }
        
        /// <summary>
        ///     Gets the dictionary of closing code combo items.
        /// </summary>
        private Dictionary<int, string> _closingCodeComboItems;

        /// <summary>
        /// One-time snapshot of non-deleted closing codes, keyed by Id and showing "Code -
        /// Description".
        /// </summary>
        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (_closingCodeComboItems == null)
                    using (var closingCodeModel = new ClosingCodeModel())
                    {
#pragma warning disable 612
                        _closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
#pragma warning restore 612
                    }

                return _closingCodeComboItems;
            }
        }

        /// <summary>
        ///     Gets the dictionary of active id combo items.
        /// </summary>
        private Dictionary<int, string> _activeIdComboItems;

        public Dictionary<int, string> ActiveIdComboItems
        {
            get
            {
                if (_activeIdComboItems == null)
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
#pragma warning disable 612
                        // Keeps only items of the combo box whose Description is "QuoteStatus".
                        // The ComboBox navigation is eager-loaded for the filter, and the labels
                        // come from resource keys rather than stored text.
                        _activeIdComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "QuoteStatus", new List<string>() { nameof(ERP.Database.ComboBoxItem.ComboBox) })
                            .Select(x => new
                            {
                                x.Id,
                                Value = App.Resources.GetByKey(x.NameResourceKey)
                            })
                            .ToDictionary(x => x.Id, x => x.Value);
#pragma warning restore 612
                    }

                return _activeIdComboItems;
            }
        }
        
        /// <summary>
        ///     Gets the binding for the Combo Box "User".
        /// </summary>
        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                    using (var userModel = new UserModel())
                    {
                        // A null Username becomes "", so every value in the dictionary is a
                        // string; Role is included in the query.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string> { nameof(User.Role)})
                            .Select(x => new { x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }

                return _userComboItems;
            }
        }

        /// <summary>
        ///     Gets the InnerEditableListVM for rows the purchase quote.
        /// </summary>
        private PurchaseQuoteRowsInnerEditableListViewModel _purchaseQuoteRowsInnerEditableListViewModel;

        public PurchaseQuoteRowsInnerEditableListViewModel PurchaseQuoteRowsInnerEditableListViewModel
        {
            get
            {
                // Built on first access over the quote's already-loaded rows, the quote entity and
                // this view's DbContext. Row edits are therefore tracked by the same context that
                // Model.Save receives.
                return _purchaseQuoteRowsInnerEditableListViewModel ?? (_purchaseQuoteRowsInnerEditableListViewModel =
                           new PurchaseQuoteRowsInnerEditableListViewModel(Model.Entity.PurchaseQuoteRows, Model.Entity,
                               DbContext));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="PurchaseQuoteEditViewModel" /> class.
        /// </summary>
        public PurchaseQuoteEditViewModel(IEditableListViewModel<PurchaseQuoteModel, PurchaseQuote> editableListViewModel, int purchaseQuoteId)
            : base(editableListViewModel, purchaseQuoteId)
        {
            // Turns on the export action that the base edit view offers.
            IsExportEnabled = true;
            // The three include paths pull rows, each row's Product and each product's
            // ProductGroup in the initial load, against the shared DbContext.
            Model = new PurchaseQuoteModel(purchaseQuoteId, DbContext,
                new List<string> 
                { 
                    nameof(PurchaseQuote.PurchaseQuoteRows), 
                    StaticHelpers.GetCompoundProperty(nameof(PurchaseQuote.PurchaseQuoteRows), nameof(PurchaseQuoteRow.Product)),
                    StaticHelpers.GetCompoundProperty(nameof(PurchaseQuote.PurchaseQuoteRows), nameof(PurchaseQuoteRow.Product),nameof(Product.ProductGroup))
                });
            // Called after Model is assigned, so whatever it initializes sees the loaded quote.
            InitializeViewModel();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Raises the OnValidationTickElapsed event
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Makes bindings re-read the rows list, then has both commands re-query CanExecute, so
            // a checkbox change on a row updates the buttons within one tick.
            NotifyPropertyChanged(nameof(PurchaseQuoteRowsInnerEditableListViewModel));
            CreateOrderCommand.RaiseCanExecuteChanged();
            ApproveSelectedRowsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        ///     Saves the entity model asynchronously.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A non-null result means the save succeeded; null leads to the error snackbar and a
            // false return.
            var result = Model.Save(DbContext);
            if (result != null)
            {
                // Export, and with it the mail window, runs only when the client's PurchaseQuote
                // body template file exists; otherwise saving only shows the confirmation.
                if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\PurchaseQuote\\Model\\Body.xml"))
                {
                    await Export();
                }
                // Refreshes the list that opened this editor so it shows the saved values.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke runs the snackbar call on the window's UI thread, whatever
                // thread this continuation resumes on.
                Window.Dispatcher.Invoke(new Action(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));
                return true;
            }

            Window.Dispatcher.Invoke(new Action(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            }));
            return false;
        }

        /// <summary>
        ///     Exports the purchase quote.
        /// </summary>
        public override async Task Export()
        {
            // Stops validation ticks, and with them the command re-queries, while the progress
            // dialog is open; the timer restarts before the mail window opens.
            ValidatorTimer.Stop();
            var files = new List<string>();
            PdfTemplate pdfTemplate;
            PdfTemplateModel pdfTemplateModel;
            using (var context = new PdfTemplateModel())
            {
                // Takes the first template whose type item is named "PurchaseQuote".
                // TypeIdComboBoxItem is included so it is loaded before the context is disposed.
                pdfTemplate = context.GetEntities(x => x.TypeIdComboBoxItem.Name == nameof(PurchaseQuote),
                    new List<string> { nameof(PdfTemplate.TypeIdComboBoxItem) }).FirstOrDefault();
            }

            // Shows an empty, indeterminate progress dialog while the PDF is produced.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();

            // The template is wrapped in a fresh model after its own context has been disposed.
            pdfTemplateModel = new PdfTemplateModel(pdfTemplate);
            files.AddRange(await _export(pdfTemplateModel));

            await loader.CloseAsync();
            ValidatorTimer.Start();
            // Only the first file is attached; _export adds exactly one file per call.
            _sendEmail(files.First());
        }

        /// <summary>
        ///     Asynchronously exports the purchase quote.
        /// </summary>
        /// <param name="pdfTemplateModel">The pdf template model.</param>
        private async Task<List<string>> _export(PdfTemplateModel pdfTemplateModel)
        {
            var files = new List<string>();
            // Uses a separate context with lazy loading on, so the exporter can walk navigation
            // properties beyond Supplier. The export is awaited inside the using block, so the
            // context stays alive until the file path is returned.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // Reads the quote as stored in the database, so what is exported is the saved
                // state, not the in-memory edit model.
                var pq = dbContext.PurchaseQuotes.Where(x => x.Id == Model.Entity.Id)
                    .Include(x => x.Supplier).First();
                var model = new PurchaseQuoteModel(pq);
                var exporter = new PdfExporter<PurchaseQuote> { DataSource = model };
                var file = await Exporter.ExportTask(exporter, pdfTemplateModel);
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        ///     Sends the email for the purchase quote.
        /// </summary>
        /// <param name="attachmentPath">The path of the attachment file.</param>
        private void _sendEmail(string attachmentPath)
        {
            // Reload overwrites the entity's scalar values with database values before the email
            // is built, so the mail reflects the saved quote.
            DbContext.Entry(Model.Entity).Reload();
            var emailModel = Model.BuildEmail(attachmentPath);
            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        /// <summary>
        ///     Determines whether this instance can create an order.
        /// </summary>
        private bool CanCreateOrder()
        {
            // Requires at least one checked row and no closed row among the checked ones; a single
            // closed checked row disables the command.
            return PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel.Any(x => x.IsChecked) 
                   && PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel
                       .Where(x => x.IsChecked).All(x => !x.Model.Entity.IsClosed);
        }

        /// <summary>
        ///     Creates the order.
        /// </summary>
        private async void CreateOrder()
        {
            // This context is used only to check for purchase validation rules; the conversions
            // work on entities from the view's own context.
            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Reapplies the CanCreateOrder filter at click time, since the selection can
                // change between a tick and the click.
                var rows =
                    PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel
                        .Where(x => x.IsChecked && !x.Model.Entity.IsClosed).Select(x => x.Model.Entity).ToList();
                // If any non-deleted purchase validation rule exists, the rows become purchase
                // requests, each opened in its editor; otherwise they become a purchase order.
                if (context.PurchaseValidationRules.Any(x => !x.IsDeleted))
                {
                    var collectionItem = PurchaseQuoteRowModel.ConvertToPurchaseRequest(rows);
                    if (collectionItem != null)
                    {
                        foreach (var item in collectionItem)
                        {
                            PurchaseRequestsViewListViewModel.Edit(item.Entity.Id, false);
                        }
                        return;
                    }

                }
                else
                {
                    // The quote is saved through the view's context after the conversion, whether
                    // or not an order came back.
                    var collectionItem = PurchaseQuoteRowModel.ConvertToPurchaseOrder(rows);
                    Model.Save(DbContext);
                    if (collectionItem != null)
                    {
                        // Opens the new order's editor maximized with manual sizing.
                        var window = new EditWindow(new PurchaseOrderEdit(null, collectionItem.Entity.Id, false), false)
                        {
                            WindowState = WindowState.Maximized,
                            SizeToContent = SizeToContent.Manual
                        };
                        // The callback given to OpenWindow closes this quote window.
                        WindowsManager.OpenWindow(window,
                            "PurchaseOrders." + nameof(PurchaseOrderEdit) + ".Title.Label",
                            () => { Window.Close(); });
                    }
                }
            }
        }

        /// <summary>
        ///     Determines whether this instance can approve selected rows.
        /// </summary>
        private bool CanApproveSelectedRows()
        {
            // Requires at least one checked row before inspecting the checked rows.
            if (PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel.Any(x => x.IsChecked))
            {
                var items = PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel.Where(x => x.IsChecked);
                // Each checked row must be open, have a closing code whose result is
                // PositiveClosingCodeId, and be linked to a requirement or a purchase request; one
                // failing row disables the command.
                if (items.All(x => !x.Model.Entity.IsClosed && x.Model.ClosingCode is not null && x.Model.ClosingCode.ResultId == ClosingCodeModel.PositiveClosingCodeId && (x.Model.Entity.RequirementId is not null || x.Model.Entity.PurchaseRequestId is not null)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Approves the selected rows.
        /// </summary>
        private async Task ApproveSelectedRows()
        {
            // Reselects the rows with the approval conditions at run time, so only qualifying rows
            // are written.
            var collectionItems = PurchaseQuoteRowsInnerEditableListViewModel.PurchaseQuoteRowCollectionItemsViewModel
                .Where(x => x.IsChecked && !x.Model.Entity.IsClosed && x.Model.ClosingCode.ResultId == ClosingCodeModel.PositiveClosingCodeId && ( x.Model.Entity.RequirementId is not null || x.Model.Entity.PurchaseRequestId is not null)).ToList();
            // The database work runs on a pool thread with its own context. Values are read from
            // the rows' in-memory entities, so unsaved edits on the rows are what gets copied.
            await Task.Run(() =>
            {
                using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var item in collectionItems)
                    {
                        // A row linked to both a requirement and a purchase request updates both.
                        if (item.Model.Entity.RequirementId is not null)
                        {
                            var requirement = context.Requirements.FirstOrDefault(x => x.Id == item.Model.Entity.RequirementId.Value);

                            using (var requirementModel = new RequirementModel(requirement))
                            {
                                // The row's Quantity becomes the invoice quantity. Value per unit
                                // and measure unit are copied as they are, and ShippingDate
                                // becomes the delivery date.
                                requirementModel.InvoiceQuantity = item.Model.Entity.Quantity;
                                requirementModel.InvoiceValuePerUnit = item.Model.Entity.InvoiceValuePerUnit;
                                requirementModel.InvoiceMeasureUnitId = item.Model.Entity.InvoiceMeasureUnitId;
                                requirementModel.Entity.DeliveryDate = item.Model.Entity.ShippingDate;
                                // Each requirement is saved through the shared background context
                                // before the next row is processed.
                                requirementModel.Save(context);
                            }
                        }
                        if (item.Model.Entity.PurchaseRequestId is not null)
                        {
                            var purchaseRequest = context.PurchaseRequests.FirstOrDefault(x => x.Id == item.Model.Entity.PurchaseRequestId.Value);

                            using (var purchaseRequestModel = new PurchaseRequestModel(purchaseRequest))
                            {
                                purchaseRequestModel.InvoiceQuantity = item.Model.Entity.Quantity;
                                purchaseRequestModel.InvoiceValuePerUnit = item.Model.Entity.InvoiceValuePerUnit;
                                purchaseRequestModel.InvoiceMeasureUnitId = item.Model.Entity.InvoiceMeasureUnitId;
                                purchaseRequestModel.Entity.DeliveryDate = item.Model.Entity.ShippingDate;
                                // Each purchase request is saved through the same background
                                // context as the requirements.
                                purchaseRequestModel.Save(context);

                            }
                        }
                    }
                }
            });
            // Runs only after every row has been written, so the lists load the updated records.
            await OpenViewLists(collectionItems);
        }

        /// <summary>
        /// Opens one window with two lists filtered to the ids taken from the approved rows. For
        /// example, rows linked to requirement 5 and purchase request 9 show just those two
        /// records.
        /// </summary>
        private async Task OpenViewLists(List<PurchaseQuoteRowCollectionItemViewModel> collectionItems)
        {
            // One entry per row, including nulls for rows that have no link of that kind.
            var requirements = collectionItems.Select(x => x.Model.Entity.RequirementId).ToList();
            var purchaseRequests = collectionItems.Select(x => x.Model.Entity.PurchaseRequestId).ToList();
            // Each list's filter is added to its view model's default where expressions before the
            // control is wrapped and shown.
            var requirementsUC = new RequirementsViewList();
            (requirementsUC.DataContext as RequirementsViewListViewModel).DefaultWhereExpressions.Add(x => requirements.Contains(x.Id));
            var purchaseRequestsUC = new PurchaseRequestsViewList();
            (purchaseRequestsUC.DataContext as PurchaseRequestsViewListViewModel).DefaultWhereExpressions.Add(x => purchaseRequests.Contains(x.Id));
            var requirementContentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(requirementsUC);
            var purchaseRequestContentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(purchaseRequestsUC);
            // The requirements presenter goes first and the purchase requests presenter second in
            // the DataContext tuple.
            var contentsPresenters = new Tuple<UserControl, UserControl>(requirementContentPresenter, purchaseRequestContentPresenter);
            WindowsManager.OpenWindow(
                new Child(new PurchaseRequestsAndRequirementsViewLists()
                {
                    DataContext = contentsPresenters
                })
                {
                    // The combined lists window opens centered and maximized with manual sizing.
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, "PurchaseQuotes.RequirementsAndPurchaseRequestsLists.Text");
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Pseudo Disposable Pattern implementation
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first, then the supplier search list, at most once and only
            // when disposing is true.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property builds the search list if the view never used it.
                    SuppliersSearchListViewModel.Dispose();
                }

                disposedValue = true;
            }
        }
        #endregion

    }
}
