/*
 * Manages the deliveries scheduled for one sales order row, letting the user add, remove, filter,
 * sort and page them inline. New deliveries are built in memory on the row's entity and kept in
 * ModelsList, while paging, sorting and filtering go through a Paginator over the Delivery set
 * with Destination included. A two-second dispatcher timer keeps raising the add command's
 * CanExecuteChanged, and CanAdd uses each such query to refresh ScheduledShippingQuantityWarning,
 * which compares the scheduled quantities with the row's ordered or produced quantity. Deliveries
 * linked to a product transaction can export a three-copy PDF, which is stored as an attachment
 * and then launched.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Utilities.Pdf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;


namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The type arguments pair the UI model with the database entity it wraps, and ModelBuilder
    /// maps one to the other.
    /// </summary>
    public class DeliveriesInlineEditableListViewModel : BaseInlineEditableListViewModel<DeliveryModel, Database.Delivery>
    {
        #region Commands

        // Definizione oggetto Comando
        #region OpenPdfCommand

        private DelegateCommand _openPdfCommand;
        /// <summary>
        /// Ottiene il comando per aprire il PDF del documento di trasporto collegato a una consegna.
        /// </summary>
        public DelegateCommand OpenPdfCommand
        {
            get
            {
                // Created on first read and cached. Both delegates cast the parameter to
                // DeliveryModel, so a parameter of any other type arrives as null, and CanOpenPdf
                // then returns false.
                return _openPdfCommand ?? (_openPdfCommand = new DelegateCommand(param => OpenPdf(param as DeliveryModel), param => CanOpenPdf(param as DeliveryModel)));
            }
        }
        #endregion

        #endregion

        #region Variabili Di Stato

        /// <summary>
        /// The row whose deliveries are listed. Add, ShouldUseProducedQuantity and the warning
        /// dereference it, so they need it set; CanAdd and the destinations list handle null.
        /// </summary>
        private SalesOrderRowModel _salesOrderRowModel;

        private CustomersDestinationsEditableListViewModel _customersDestinationsEditableListViewModel;

        private TransactionTypesEditableListViewModel _transactionTypesEditableListViewModel;
        private DeliveryModesEditableListViewModel _deliveryModesEditableListViewModel;

        /// <summary>
        /// Started in the constructor and stopped in Dispose(true).
        /// </summary>
        private DispatcherTimer _refreshAddCommandInterval;

        #endregion
        #region Proprietà

        /// <summary>
        /// Also raises a change for CustomersDestinationsEditableListViewModel so bindings re-read
        /// it; its getter builds the list on the first read after a row is set.
        /// </summary>
        public SalesOrderRowModel SalesOrderRowModel { get => _salesOrderRowModel; set { _salesOrderRowModel = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(CustomersDestinationsEditableListViewModel)); } }

        public CustomersDestinationsEditableListViewModel CustomersDestinationsEditableListViewModel
        {
            get
            {
                // Built once, and only after a row is available; later reads return the same
                // instance.
                if (_customersDestinationsEditableListViewModel == null && SalesOrderRowModel != null)
                {
                    _customersDestinationsEditableListViewModel = new CustomersDestinationsEditableListViewModel(false);
                    if (SalesOrderRowModel.Entity.Order != null)
                    {
                        // The lambda reads SalesOrderRowModel when the query runs, limiting the
                        // list to the order customer's non-deleted destinations. Without an order,
                        // no customer filter or ordering is added.
                        _customersDestinationsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == SalesOrderRowModel.Entity.Order.CustomerId && !x.IsDeleted);
                        _customersDestinationsEditableListViewModel.Paginator.QueryBuilder.DefaultOrderAscExpressions.Add(x => x.Destination.Name1);
                    }
                    // Loads the list at once, so it already holds data on its first read.
                    _customersDestinationsEditableListViewModel.BuildList(_customersDestinationsEditableListViewModel.ModelBuilder);
                }
                return _customersDestinationsEditableListViewModel;
            }
        }

        public TransactionTypesEditableListViewModel TransactionTypesEditableListViewModel
        {
            get
            {
                if (_transactionTypesEditableListViewModel == null)
                {
                    _transactionTypesEditableListViewModel = new TransactionTypesEditableListViewModel(false);
                }
                return _transactionTypesEditableListViewModel;
            }
        }
        public DeliveryModesEditableListViewModel DeliveryModesEditableListViewModel
        {
            get
            {
                if (_deliveryModesEditableListViewModel == null)
                {
                    _deliveryModesEditableListViewModel = new DeliveryModesEditableListViewModel(false);
                }
                return _deliveryModesEditableListViewModel;
            }
        }

        public bool ShouldUseProducedQuantity
        {
            get
            {
                // Loads the parent order on demand from the shared App.DatabaseContext when only
                // its id is known. An id of 0 skips the load, and First throws if no order has
                // that id.
                if (SalesOrderRowModel.Entity.Order == null && SalesOrderRowModel.Entity.SalesOrderId != 0)
                {
                    SalesOrderRowModel.Entity.Order = App.DatabaseContext.Orders.First(x => x.Id == SalesOrderRowModel.Entity.SalesOrderId);
                }

                // && binds tighter than ||, so this is true for a closed production row with a
                // non-zero produced quantity, or for any row that produced more than was ordered.
                // For example, ordered 100 and produced 120 gives true.
                var result = SalesOrderRowModel.IsClosedProductionOrderRow && SalesOrderRowModel.ProducedQuantity != 0 || SalesOrderRowModel.ProducedQuantity > SalesOrderRowModel.Entity.Quantity;

                // When an order is present, the order must also be locked: in the example above,
                // an unlocked order turns true into false. Rows with no order skip this condition.
                if (SalesOrderRowModel.Entity.Order != null)
                {
                    return result && SalesOrderRowModel.Entity.Order.IsLocked;
                }

                return result;
            }
        }

        private bool? _deliveriesNotesAreSupported = null;
        public bool? DeliveriesNotesAreSupported
        {
            get
            {
                // Queried once and cached, so later reads never hit the database again for this
                // instance.
                if (!_deliveriesNotesAreSupported.HasValue)
                {
                    var EntityName = "Delivery";
                    // True when the Delivery entity is linked to a functionality named Annotate.
                    _deliveriesNotesAreSupported = App.DatabaseContext.TablesApplicationFunctionalities.Any(x => x.Table.EntityName == EntityName && x.ApplicationFunctionality.Name == "Annotate");
                }
                return _deliveriesNotesAreSupported;
            }
        }

        /// <summary>
        /// Recomputed on every read and returned as a new dictionary holding the quantities left to
        /// ship and to schedule, plus a foreground brush.
        /// </summary>
        public Dictionary<string, object> ScheduledShippingQuantityWarning
        {
            get
            {
                var params_ = new Dictionary<string, object>();


                Brush resourceValue = Application.Current.TryFindResource("PrimaryHueMidBrush") as Brush;

                Brush borderColor = Brushes.Transparent;
                BrushConverter converter = new BrushConverter();

                if (ModelsList != null)
                {
                    int scheduledShippingQuantity = 0;
                    // Sums the scheduled quantity. A delivery already tied to a product
                    // transaction row counts that row's MainQuantity instead of its own
                    // ShippingQuantity. For example, deliveries of 40 and 50, with the second
                    // linked to a row of 55, sum to 95.
                    foreach (var model in ModelsList)
                    {
                        if (model.LinkedProductTransactionRowModel != null)
                        {
                            scheduledShippingQuantity += Convert.ToInt32(model.LinkedProductTransactionRowModel.Entity.MainQuantity);
                            continue;
                        }

                        scheduledShippingQuantity += model.Entity.ShippingQuantity;
                    }

                    // The target is the produced quantity when ShouldUseProducedQuantity holds,
                    // and the ordered quantity otherwise.
                    decimal salesOrderRowQuantity = default;

                    if (ShouldUseProducedQuantity)
                    {
                        salesOrderRowQuantity = SalesOrderRowModel.ProducedQuantity;
                    }
                    else
                    {
                        salesOrderRowQuantity = SalesOrderRowModel.Entity.Quantity;
                    }


                    // Picks one fixed color when more is scheduled than the target, another when
                    // less, and the theme's PrimaryHueMidBrush when the two are equal.
                    if (scheduledShippingQuantity > salesOrderRowQuantity)
                    {
                        borderColor = (Brush)converter.ConvertFromString("#FFC4413A");
                    }
                    else if (scheduledShippingQuantity < salesOrderRowQuantity)
                    {
                        borderColor = (Brush)converter.ConvertFromString("#FFF0C400");
                    }
                    else
                    {
                        borderColor = resourceValue;
                    }

                    // ToShipQuantity subtracts the row's own ShippingQuantity, while
                    // ToScheduleQuantity subtracts the sum above. With a target of 100 and 95
                    // scheduled, ToScheduleQuantity is 5; a negative value means more is scheduled
                    // than the target.
                    params_.Add("ToShipQuantity", salesOrderRowQuantity - SalesOrderRowModel.ShippingQuantity);
                    params_.Add("ToScheduleQuantity", salesOrderRowQuantity - scheduledShippingQuantity);
                    params_.Add("Foreground", borderColor);

                    // Freezing makes the stored brush instance read-only, so it can be used from
                    // any thread; it runs after the brush has been added to the dictionary.
                    borderColor.Freeze();
                }
                else
                {
                    // Without a list, ToScheduleQuantity is the string "0" and ToShipQuantity is
                    // absent, so bindings see different keys and value types than in the populated
                    // case.
                    params_.Add("ToScheduleQuantity", "0");
                    params_.Add("Foreground", resourceValue);
                }

                return params_;
            }
        }
        #endregion

        #region Funzionalità

        /// <summary>
        /// SalesOrderRowModel is assigned first, so its change notifications fire before Paginator
        /// exists.
        /// </summary>
        public DeliveriesInlineEditableListViewModel(SalesOrderRowModel salesOrderRowModel, bool shouldPaginate = true) : base(shouldPaginate)
        {
            SalesOrderRowModel = salesOrderRowModel;
            // Inizializzazione degli oggetti

            // Definzione dell'oggetto Paginator

            var queryBuilder = new QueryBuilder<Database.Delivery>(DeliveryModel.DbSet, null, null, null, new List<string>() { "Destination" });
            // The default filter is a predicate that matches every delivery; no restriction to the
            // current row is added here.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<Database.Delivery>>
                    {
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.RowNumber, 0),   //RowNumber
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Order.Date,0),
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Product.Code, 1),
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Product.Description1),
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Product.Description2),
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Product.Description3),
                        new SortableField<Database.Delivery>(entity => entity.SalesOrderRow.Order.CustomerReference),
                        new SortableField<Database.Delivery>(entity => entity.ShippingQuantity),
                        new SortableField<Database.Delivery>(entity => entity.Destination.Code)
                    };

            var sorter = new Sorter<Database.Delivery>(sortableFields);

            var pageSize = 15;
            var sortsButtonCount = 7;

            // Uses 15 rows per page and 7 sort buttons, with the sorter built over the nine fields
            // above.
            Paginator = new Paginator<Database.Delivery>(queryBuilder, pageSize, sortsButtonCount, sorter);

            // A DispatcherTimer ticks on the dispatcher of the thread that created it. Every two
            // seconds it raises CanExecuteChanged on AddCommand, which makes the command re-query
            // CanAdd and so refreshes the warning.
            _refreshAddCommandInterval = new DispatcherTimer();
            _refreshAddCommandInterval.Interval = TimeSpan.FromSeconds(2);
            _refreshAddCommandInterval.Tick += (sender, e) => { AddCommand.RaiseCanExecuteChanged(); };
            _refreshAddCommandInterval.Start();
        }

        public override DeliveryModel ModelBuilder(Database.Delivery entity)
        {
            return new DeliveryModel(entity);
        }

        /// <summary>
        /// Always returns true; the null check only skips the notification when no row is set.
        /// </summary>
        public override bool CanAdd(object param)
        {
            if (SalesOrderRowModel == null)
            {
                return true;
            }
            // The timer relies on this side effect: each CanExecute query raises a change for the
            // warning, so its totals follow edits to the entries in ModelsList.
            NotifyPropertyChanged("ScheduledShippingQuantityWarning");
            return true;
        }

        /// <summary>
        /// The new delivery is added only to ModelsList and is not saved here.
        /// </summary>
        public override void Add(object param)
        {
            // A short-lived context used only to look up the customer, delivery modes and
            // transaction types. The delivery takes only ids from what it loads.
            using (var databaseContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                // SalesOrderRow is set to the row entity itself. Sequence comes from the row's
                // Deliveries count at this point, and both dates are today's date with no time
                // part.
                var delivery = new Database.Delivery()
                {
                    SalesOrderRow = SalesOrderRowModel.Entity,
                    Sequence = SalesOrderRowModel.Entity.Deliveries.Count(),
                    ShippingDate = DateTime.Now.Date,
                    OriginalDate = DateTime.Now.Date,
                };

                Database.Customer customer;
                if (SalesOrderRowModel.Entity.Order != null)
                {
                    customer = databaseContext.Customers.FirstOrDefault(x => x.Id == SalesOrderRowModel.Entity.Order.CustomerId);
                    if (customer != null)
                    {
                        // The destination is the customer's default non-deleted destination, or
                        // else its first non-deleted one, or else 0. The transaction type starts
                        // as the customer's default.
                        delivery.DestinationId = customer.CustomerDestinations.FirstOrDefault(x => !x.IsDeleted && x.IsDefault)?.DestinationId ?? 0;
                        delivery.TransactionTypeId = customer.DefaultTransactionTypeId;
                        if (delivery.DestinationId == 0)
                        {
                            delivery.DestinationId = customer.CustomerDestinations.FirstOrDefault(x => !x.IsDeleted)?.DestinationId ?? 0;
                        }
                    }
                }

                // The delivery mode falls back the same way: the default non-deleted mode, then
                // the first non-deleted mode, then 0.
                delivery.DeliveryModeId = databaseContext.DeliveryModes.FirstOrDefault(x => x.IsDefault && !x.IsDeleted)?.Id ?? 0;
                if (delivery.DeliveryModeId == 0)
                {
                    delivery.DeliveryModeId = databaseContext.DeliveryModes.FirstOrDefault(x => !x.IsDeleted)?.Id ?? 0;
                }

                // With no customer default, the first non-deleted transaction type whose treatment
                // id equals the configured outbound setting is used. It stays null if none
                // matches.
                if (delivery.TransactionTypeId == null || delivery.TransactionTypeId == 0)
                {
                    delivery.TransactionTypeId = databaseContext.TransactionTypes.FirstOrDefault(x => x.TreatmentId == _outboundId && !x.IsDeleted)?.Id;
                }

                delivery.CustomerReference = SalesOrderRowModel.Entity.CustomerReference;
                delivery.CustomerReferenceDate = SalesOrderRowModel.Entity.CustomerReferenceDate;
                delivery.CustomerReferenceRow = SalesOrderRowModel.Entity.CustomerReferenceRow;

                ModelsList.Add(new DeliveryModel(delivery));

            }
        }

        public override void Edit(DeliveryModel model)
        {

        }

        public override bool CanDelete(DeliveryModel model)
        {
            // Deliveries tied to a trip row or a product transaction row cannot be deleted,
            // whatever the base class allows.
            return !model.HasLinkedTripRow && !model.HasLinkedProductTransactionRow && base.CanDelete(model);
        }

        public override void Delete(DeliveryModel model)
        {
            // Removes the delivery only from the in-memory list; no database call is made here.
            ModelsList.Remove(model);
        }

        /// <summary>
        /// The entries hang on the sales order row's entity and are saved with the row.
        /// </summary>
        public override bool Save(object param)
        {
            return true;
        }

        public override void Filter()
        {
            // Definisco il queryBuilder
            Paginator.QueryBuilder.ResetDefaults();
            // Collects one predicate for each space-separated token of the mixed filter string.
            var whereExpressionsToAppend = new List<Expression<Func<Database.Delivery, bool>>>();
            Page firstPageOverride = null;

            // Controlli sulle proprietà del FilterModel
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Per ogni campo da filtrare
                var mixedFilter = FilterModel.MixedFilterString.Split(' ');
                // In C# 5 and later, each foreach iteration has its own item variable, so each
                // predicate keeps its own token.
                foreach (var item in mixedFilter)
                {
                    // A token matches when it appears in any of the nine sortable fields, with
                    // numbers and dates compared as strings. For example, "12" matches row number
                    // 12 or a shipping quantity of 120.
                    Expression<Func<Database.Delivery, bool>> expression = entity => entity.SalesOrderRow.RowNumber.ToString().Contains(item)
                    || entity.SalesOrderRow.Order.Date.ToString().Contains(item)
                    || entity.SalesOrderRow.Product.Code.Contains(item)
                    || entity.SalesOrderRow.Product.Description1.Contains(item)
                    || entity.SalesOrderRow.Product.Description2.Contains(item)
                    || entity.SalesOrderRow.Product.Description3.Contains(item)
                    || entity.SalesOrderRow.Order.CustomerReference.Contains(item)
                    || entity.ShippingQuantity.ToString().Contains(item)
                    || entity.Destination.Code.Contains(item);

                    whereExpressionsToAppend.Add(expression);
                    // Any token sends the list back to the first page. With an empty filter, null
                    // is passed and no predicate is appended.
                    firstPageOverride = Page.FirstPage;
                }

            }

            BuildListAsync(Delivery => new DeliveryModel(Delivery), firstPageOverride, whereExpressionsToAppend);
        }

        public override void ChangePage(Page page)
        {
            // Loads the requested page through the paginator, using ModelBuilder to wrap each
            // entity.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Database.Delivery> sortableField)
        {
            // Sets the sort direction on the sorter before the rebuild, so the new list uses the
            // chosen field.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        protected override void Dispose(bool disposing)
        {
            // Stopping the timer ends the periodic CanExecuteChanged raises before base disposal
            // runs.
            if (disposing)
                _refreshAddCommandInterval.Stop();
            base.Dispose(disposing);
        }

        #endregion

        #region Event handlers

        private bool CanOpenPdf(DeliveryModel param)
        {
            // Enabled only for deliveries with a linked product transaction. CanAdd always returns
            // true here, but calling it also raises the warning notification.
            return param?.LinkedProductTransactionModel != null && CanAdd(null);
        }

        private void OpenPdf(DeliveryModel param)
        {
            // Builds three models over the same entity that differ only in their DdtCopy label, so
            // the PDF holds one copy for each label.
            var productTransactionModel = param.LinkedProductTransactionModel;
            var pdfExporter = new PdfExporter<Database.ProductTransaction>();
            var copies = new List<ProductTransactionModel>();
            var transfererCopy = new ProductTransactionModel(productTransactionModel.Entity);
            transfererCopy.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransfererCopy.Label");
            copies.Add(transfererCopy);
            var transfereeCopy = new ProductTransactionModel(productTransactionModel.Entity);
            transfereeCopy.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransfereeCopy.Label");
            copies.Add(transfereeCopy);
            var carrierCopy = new ProductTransactionModel(productTransactionModel.Entity);
            carrierCopy.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierCopy.Label");
            copies.Add(carrierCopy);

            pdfExporter.DataSource = copies;

            // The attachment type named OutboundProductTransaction supplies the export folder;
            // when no such type exists, a null base path is passed.
            var attachmentType = App.DatabaseContext.AttachmentTypes.Where(x => x.Name == "OutboundProductTransaction").FirstOrDefault();
            Exporter.Export(pdfExporter, typeof(Database.ProductTransaction).Name, attachmentType?.AbsoluteBasePath, null, (generatedFilePath) =>
            {
                // Numbers the pages using the copy count, which is 3.
                PdfUtils.SetPageNumbers(generatedFilePath: generatedFilePath, numberOfPages: copies.Count, resourceLoaderProvider: App.Resources);
                // When the type exists, records the file as an attachment on that transaction and
                // saves through the shared App.DatabaseContext. SaveChanges also commits any other
                // pending changes in that context.
                if (attachmentType != null)
                {
                    var attachment = new AttachmentModel();
                    attachment.Entity = new Database.Attachment();
                    attachment.Entity.AttachmentType = attachmentType;
                    attachment.Entity.IsPrintable = attachmentType.DefaultIsPrintable;
                    attachment.SetAttachmentLink(generatedFilePath);
                    attachment.Entity.TableRecordId = productTransactionModel.Entity.Id;
                    attachment.Entity.CreationDate = DateTime.Now;
                    App.DatabaseContext.Attachments.Add(attachment.Entity);
                    App.DatabaseContext.SaveChanges();
                    NotifyPropertyChanged(nameof(productTransactionModel));
                }
                else
                {
                    // Without the type, the file is still exported and opened, and the main
                    // window's snackbar reports that no attachment was added.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() => MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction")));
                }

                // Starts a process for the generated file path after the attachment step.
                Process.Start(generatedFilePath);
                NotifyPropertyChanged(nameof(productTransactionModel));
            });
        }

        /// <summary>
        /// Does the same as the Tick lambda set in the constructor.
        /// </summary>
        private void OnRefreshAddCommandTick(object sender, EventArgs e)
        {
            AddCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
