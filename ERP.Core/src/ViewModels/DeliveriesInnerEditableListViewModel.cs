/*
 * Manages the deliveries scheduled for one sales order row, wrapping each in a
 * DeliveryCollectionItemViewModel. Deliveries without a linked product transaction row form the
 * editable list, and those with one form the processed list, ordered by document date. Add builds
 * a delivery from the row, the customer and the optional custom defaults. Delete refuses
 * deliveries that are already used, then renumbers sequences and may copy the first delivery's
 * price back to the row. A cached summary compares scheduled quantities with the row's target
 * quantity for display, and both item lists are built lazily from ModelsList and disposed with
 * this view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ERP.Domain.Components.NotificationAlert;

namespace ERP.Core.ViewModels
{
    public class DeliveriesInnerEditableListViewModel : BaseInnerEditableListViewModel<DeliveryModel, Delivery>
    {
        #region private members

        private DelegateCommand _openPdfCommand;
        private DelegateCommand _openCustomerNotesCommand;
        /// <summary>
        /// When set, these three values override the defaults that
        /// DeliveryModel.PopulateWithDefaults puts on each delivery created by Add. The ids are
        /// applied only when not null or zero, the date only when it has a value.
        /// </summary>
        private int? _customDefaultDestinationId;
        private int? _customDefaultDeliveryModeId;
        private DateTime? _customDefaultShippingDate;
        /// <summary>
        /// This is the cached result of ScheduledShippingQuantityWarning. It is recomputed only
        /// after being set to null, as Delete does.
        /// </summary>
        private Dictionary<string, object> _scheduledShippingQuantityWarning;
        /// <summary>
        /// Both item collections are built on first read from ModelsList and are then only changed
        /// by Add and Delete.
        /// </summary>
        private ObservableCollection<DeliveryCollectionItemViewModel> _deliveryCollectionItemViewModels;
        private ObservableCollection<DeliveryCollectionItemViewModel> _processedDeliveryCollectionItemViewModels;
        /// <summary>
        /// These are fallbacks, returned by CustomerId and Date only when neither the parent order
        /// view model nor the database gives a value.
        /// </summary>
        private int _customerId;
        private DateTime? _date;

        private int _deliveriesSelectedIndex;

        /// <summary>
        /// Holds the answer of the last delivery checked by CanOpenPdf.
        /// </summary>
        private bool? hasAttachment = null;

        /// <summary>
        /// Guards Dispose so the item view models are disposed only once.
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Commands

        /// <summary>
        /// The command parameter is cast with "as", so any argument that is not a DeliveryModel
        /// arrives as null and CanOpenPdf returns false.
        /// </summary>
        public DelegateCommand OpenPdfCommand
        {
            get
            {
                if (_openPdfCommand is null)
                {
                    _openPdfCommand = new DelegateCommand(
                        param => OpenPdf(param as DeliveryModel),
                      param => CanOpenPdf(param as DeliveryModel));
                }
                return _openPdfCommand;
            }
        }

        /// <summary>
        /// Can-execute always returns true. The parameter is the row whose order's customer notes
        /// are opened.
        /// </summary>
        public DelegateCommand OpenCustomerNotesCommand
        {
            get
            {
                if (_openCustomerNotesCommand is null)
                {
                    _openCustomerNotesCommand = new DelegateCommand(
                        param => OpenCustomerNotes(param as SalesOrderRowCollectionItemViewModel),
                        param => CanOpenCustomerNotes(param as SalesOrderRowCollectionItemViewModel));
                }
                return _openCustomerNotesCommand;
            }
        }

        #endregion

        #region Properties

        public int? CustomDefaultDestinationId
        {
            get { return _customDefaultDestinationId; }
            set
            {
                _customDefaultDestinationId = value;
                NotifyPropertyChanged();
            }
        }

        public int? CustomDefaultDeliveryModeId
        {
            get { return _customDefaultDeliveryModeId; }
            set
            {
                _customDefaultDeliveryModeId = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime? CustomDefaultShippingDate
        {
            get { return _customDefaultShippingDate; }
            set
            {
                _customDefaultShippingDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so once one item fails Validate, the remaining items are
        /// not validated. Only the editable list is checked. An empty list gives false.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                bool isentitymodelvalid = true;
                foreach (DeliveryCollectionItemViewModel deliveryCollectionItemViewModel in DeliveryCollectionItemViewModels)
                {
                    isentitymodelvalid = isentitymodelvalid && deliveryCollectionItemViewModel.Model.Validate();
                }
                return !isentitymodelvalid;
            }
        }

        /// <summary>
        /// Unlike HasErrors, this calls Validate on every editable item before reading its
        /// HasWarnings flag. An empty list gives false.
        /// </summary>
        public bool HasWarnings
        {
            get
            {
                bool haswarnings = false;
                foreach (DeliveryCollectionItemViewModel deliveryCollectionItemViewModel in DeliveryCollectionItemViewModels)
                {
                    deliveryCollectionItemViewModel.Model.Validate();
                    if (deliveryCollectionItemViewModel.Model.HasWarnings)
                    {
                        haswarnings = true;
                    }
                }
                return haswarnings;
            }
        }

        /// <summary>
        /// Returns a dictionary of quantities and styling for the row's shipping summary. Because
        /// it is computed only when the cache is null, changes to deliveries show up only after the
        /// property is reset to null.
        /// </summary>
        public Dictionary<string, object> ScheduledShippingQuantityWarning
        {
            get
            {
                if (_scheduledShippingQuantityWarning is null)
                {
                    Dictionary<string, object> scheduledShippingQuantityWarning = new Dictionary<string, object>();
                    Brush primaryHueMidBrush = Application.Current.TryFindResource("PrimaryHueMidBrush") as Brush;
                    Brush brush = Brushes.Transparent;
                    FontWeight fontWeight = FontWeights.Normal;
                    bool showWarningSign = false;

                    BrushConverter bc = new BrushConverter();
                    if (DeliveryCollectionItemViewModels != null)
                    {
                        decimal scheduledShippingQuantity = 0;
                        decimal scheduledThirdPartyTreatmentInvoicesQuantity = 0;
                        // Both lists are summed. Linked deliveries add their transaction row's
                        // MainQuantity only when the product matches. Unlinked deliveries add
                        // their own ShippingQuantity.
                        foreach (DeliveryCollectionItemViewModel deliveryCollectionItemViewModel in DeliveryCollectionItemViewModels.Concat(ProcessedDeliveryCollectionItemViewModels))
                        {
                            DeliveryModel deliveryModel = deliveryCollectionItemViewModel.Model;
                            if (deliveryModel.LinkedProductTransactionRowModel != null)
                            {
                                // Uses the product of the sales order row, or, when that is
                                // absent, the product of the production order row.
                                int productId = deliveryModel.Entity.SalesOrderRow != null ? deliveryModel.Entity.SalesOrderRow.ProductId : deliveryModel.Entity.ProductionOrderRow.ProductId;
                                if (deliveryModel.LinkedProductTransactionRowModel.Entity.ProductId == productId)
                                {
                                    //If linked to product and linked to an invoice that is associated with a thirdparty treatment transaction type, don't add to scheduledShippingQuantity
                                    int thirdPartyTreatmentTransactionTypeInvoiceId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyInvoice");
                                    if (deliveryModel.LinkedProductTransactionRowModel.Entity.ProductTransaction.TransactionType.ThirdPartyTreatmentId != thirdPartyTreatmentTransactionTypeInvoiceId)
                                    {
                                        // Convert.ToInt32 rounds MainQuantity to the nearest whole
                                        // number, ties to even, before it is added.
                                        scheduledThirdPartyTreatmentInvoicesQuantity += Convert.ToInt32(deliveryModel.LinkedProductTransactionRowModel.Entity.MainQuantity);
                                    }
                                }
                            }
                            else
                            {
                                scheduledShippingQuantity += deliveryModel.Entity.ShippingQuantity;
                            }
                        }
                        // Works out the target quantity. For a saved row of a locked order, it is
                        // produced plus purchased, or the row quantity. Otherwise it is always the
                        // row quantity. Example: a row quantity of 10 with 6 produced and 5
                        // purchased gives 11 > 10, so the target is 11. With 3 produced and 2
                        // purchased on an open production row, the target is 10.
                        decimal orderLinkedDocumentsQuantity = SalesOrderRowCollectionItemViewModel.Model.ProducedQuantity;
                        decimal returnedQuantity = SalesOrderRowCollectionItemViewModel.Model.ReturnedQuantity;
                        decimal purchasedQuantity = SalesOrderRowCollectionItemViewModel.Model.PurchasedQuantity;
                        if (!SalesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId.IsNullOrZero()
                            && SalesOrderRowCollectionItemViewModel.Model.OrderModel.Entity.IsLocked)
                        {
                            if (SalesOrderRowCollectionItemViewModel.Model.IsClosedProductionOrderRow || (!SalesOrderRowCollectionItemViewModel.Model.IsClosedProductionOrderRow && (orderLinkedDocumentsQuantity + purchasedQuantity) > SalesOrderRowCollectionItemViewModel.Model.Entity.Quantity)) //Do not override on closed productions and if produced quantity accounts the row quantity
                            {
                                orderLinkedDocumentsQuantity += purchasedQuantity;
                            }
                            else
                            {
                                orderLinkedDocumentsQuantity = SalesOrderRowCollectionItemViewModel.Model.Entity.Quantity;
                            }
                        }
                        else
                        {
                            orderLinkedDocumentsQuantity = SalesOrderRowCollectionItemViewModel.Model.Entity.Quantity;
                        }
                        // Compares scheduled + third-party quantities with target + returned. Over
                        // target gives red, bold and the warning sign, under gives amber, and
                        // equal gives the theme brush. Example: target 10, returned 0, shipping 7
                        // and third-party 2 gives 9 < 10, so amber, ToShipQuantity 8 and
                        // ToScheduleQuantity 1.
                        if (scheduledShippingQuantity + scheduledThirdPartyTreatmentInvoicesQuantity > orderLinkedDocumentsQuantity + returnedQuantity)
                        {
                            brush = (Brush)bc.ConvertFromString("#FFC4413A");
                            showWarningSign = true;
                            fontWeight = FontWeights.Bold;
                        }
                        else if (scheduledShippingQuantity + scheduledThirdPartyTreatmentInvoicesQuantity < orderLinkedDocumentsQuantity + returnedQuantity)
                        {
                            brush = (Brush)bc.ConvertFromString("#FFF0C400");
                        }
                        else
                        {
                            brush = primaryHueMidBrush;
                        }
                        scheduledShippingQuantityWarning.Add("ToShipQuantity", orderLinkedDocumentsQuantity + returnedQuantity - scheduledThirdPartyTreatmentInvoicesQuantity);
                        scheduledShippingQuantityWarning.Add("ToScheduleQuantity", orderLinkedDocumentsQuantity + returnedQuantity - scheduledThirdPartyTreatmentInvoicesQuantity - scheduledShippingQuantity);
                        scheduledShippingQuantityWarning.Add("Foreground", brush);
                        scheduledShippingQuantityWarning.Add("FontWeight", fontWeight);
                        scheduledShippingQuantityWarning.Add("ShowWarningSign", showWarningSign);
                        brush.Freeze();
                    }
                    else
                    {
                        scheduledShippingQuantityWarning.Add("ToScheduleQuantity", "0");
                        scheduledShippingQuantityWarning.Add("Foreground", primaryHueMidBrush);
                    }
                    // Stores the result so later reads skip the whole computation.
                    _scheduledShippingQuantityWarning = scheduledShippingQuantityWarning;
                }
                return _scheduledShippingQuantityWarning;
            }
            // Setting null both clears the cache and raises PropertyChanged, so bindings read the
            // getter again and trigger a fresh computation.
            set
            {
                _scheduledShippingQuantityWarning = value;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<DeliveryCollectionItemViewModel> DeliveryCollectionItemViewModels
        {
            get
            {
                if (_deliveryCollectionItemViewModels is null)
                {
                    // Editable items are passed IsView, so a read-only row yields read-only
                    // deliveries.
                    IEnumerable<DeliveryCollectionItemViewModel> deliveryCollectionItemViewModels = ModelsList.Where(x => !x.HasLinkedProductTransactionRow).Select(x => new DeliveryCollectionItemViewModel(x, Window, DbContext, this, IsView));
                    _deliveryCollectionItemViewModels = new ObservableCollection<DeliveryCollectionItemViewModel>(deliveryCollectionItemViewModels);
                }
                return _deliveryCollectionItemViewModels;
            }
        }

        public ObservableCollection<DeliveryCollectionItemViewModel> ProcessedDeliveryCollectionItemViewModels
        {
            get
            {
                if (_processedDeliveryCollectionItemViewModels is null)
                {
                    // Processed items are sorted by the linked transaction's document date and are
                    // always passed false where the editable list passes IsView.
                    IEnumerable<DeliveryCollectionItemViewModel> deliveryCollectionItemViewModels = ModelsList.Where(x => x.HasLinkedProductTransactionRow).OrderBy(x => x.LinkedProductTransactionModel.DocumentDate).Select(x => new DeliveryCollectionItemViewModel(x, Window, DbContext, this, false));
                    _processedDeliveryCollectionItemViewModels = new ObservableCollection<DeliveryCollectionItemViewModel>(deliveryCollectionItemViewModels);
                }
                return _processedDeliveryCollectionItemViewModels;
            }
        }

        public SalesOrderRowCollectionItemViewModel SalesOrderRowCollectionItemViewModel { get; set; }

        /// <summary>
        /// Takes the customer from the parent order view model when the row's source list is a
        /// SalesOrderRowsInnerEditableListViewModel with a father entity. Otherwise, for a saved
        /// row, it queries the order in a short-lived context, and if that still gives 0 it returns
        /// the value last set. Each read may query the database.
        /// </summary>
        public int CustomerId
        {
            get
            {
                SalesOrderRow salesOrderRow = SalesOrderRowCollectionItemViewModel.Model.Entity;
                int customerId = (SalesOrderRowCollectionItemViewModel.SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel)?.FatherEntity?.CustomerId ?? 0;
                if (customerId == 0 && !salesOrderRow.IsNew)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        customerId = dbContext.Orders.Where(x => x.Id == salesOrderRow.SalesOrderId).Select(x => x.CustomerId).FirstOrDefault();
                    }
                }
                return customerId == 0 ? _customerId : customerId;
            }
            set
            {
                _customerId = value;
            }
        }

        /// <summary>
        /// Resolves the order date the same way as CustomerId: parent order view model, then the
        /// database for saved rows, then the value last set.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                SalesOrderRow salesOrderRow = SalesOrderRowCollectionItemViewModel.Model.Entity;
                DateTime? date = (SalesOrderRowCollectionItemViewModel.SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel)?.FatherEntity?.Date ?? null;
                if (!date.HasValue && !salesOrderRow.IsNew)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        date = dbContext.Orders.Where(x => x.Id == salesOrderRow.SalesOrderId).Select(x => x.Date).FirstOrDefault();
                    }
                }
                return (date == null) ? _date : date;
            }
            set
            {
                _date = value;
            }
        }

        public int DeliveriesSelectedIndex
        {
            get
            {
                return _deliveriesSelectedIndex;
            }
            set
            {
                _deliveriesSelectedIndex = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsView { get; set; } = false;
        #endregion

        #region Constructor

        /// <summary>
        /// The view-only flag is copied once from the row view model and is not updated if the
        /// row's flag changes later.
        /// </summary>
        public DeliveriesInnerEditableListViewModel(ObservableCollection<Delivery> fatherCollection, ErpDatabaseContainer dbContext, SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
            : base(fatherCollection, dbContext)
        {
            SalesOrderRowCollectionItemViewModel = salesOrderRowCollectionItemViewModel;

            IsView = salesOrderRowCollectionItemViewModel.IsView;
        }

        #endregion

        #region Methods

        /// <summary>
        /// HasErrors is raised only when the row has no source list. The PDF command's can-execute
        /// is refreshed on every tick, which runs the attachment lookup again in CanOpenPdf.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            if (SalesOrderRowCollectionItemViewModel.SourceInnerEditableListViewModel is null)
            {
                NotifyPropertyChanged("HasErrors");
            }
            OpenPdfCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Sequence is the current count, so the new delivery goes last. Only the first delivery
        /// (sequence 0) starts with the whole row quantity, rounded to an int, for example 12.5
        /// becoming 12. The custom defaults are applied after PopulateWithDefaults so that they
        /// take precedence.
        /// </summary>
        public override void Add(object param)
        {
            DeliveriesSelectedIndex = 0;

            Delivery delivery = new Delivery { Sequence = ModelsList.Count };

            SalesOrderRow referenceSalesOrderRow = SalesOrderRowCollectionItemViewModel.Model.Entity;
            if (delivery.Sequence == 0)
                delivery.ShippingQuantity = Convert.ToInt32(referenceSalesOrderRow.Quantity);
            DeliveryModel.PopulateWithDefaults(delivery, CustomerId, referenceSalesOrderRow);

            if (!CustomDefaultDestinationId.IsNullOrZero())
            {
                delivery.DestinationId = CustomDefaultDestinationId.Value;
                // When sales agents are inherited, the chosen destination is loaded and each of
                // its two agents is copied only if SalesAgentHelper accepts it.
                if (DeliveryModel.ShouldInheritSalesAgentsFromDestination && !delivery.DestinationId.IsNullOrZero())
                {
                    Destination selectedDestination = DbContext.Destinations.Where(x => !x.IsDeleted && x.Id == delivery.DestinationId).Include("SalesAgent").Include("SalesAgent2").FirstOrDefault();
                    if (SalesAgentHelper.IsValidSalesAgent(selectedDestination.SalesAgentId))
                        delivery.SalesAgentId = selectedDestination.SalesAgentId;
                    if (SalesAgentHelper.IsValidSalesAgent(selectedDestination.SalesAgent2Id))
                        delivery.SalesAgent2Id = selectedDestination.SalesAgent2Id;
                }
            }

            if (!CustomDefaultDeliveryModeId.IsNullOrZero())
            {
                delivery.DeliveryModeId = CustomDefaultDeliveryModeId.Value;
            }

            if (CustomDefaultShippingDate.HasValue)
            {
                delivery.ShippingDate = CustomDefaultShippingDate.Value;
            }

            DeliveryModel model = new DeliveryModel(delivery);
            // The new item view model is added only if the editable list already exists. If it
            // does not, this method adds no item, and the summary cache is not reset here.
            FatherCollection.Add(delivery);
            if (_deliveryCollectionItemViewModels != null)
            {
                DeliveryCollectionItemViewModels.Add(new DeliveryCollectionItemViewModel(model, Window, DbContext, this, false));
            }
        }

        /// <summary>
        /// A saved delivery with a linked document is never removed. It is reloaded from the
        /// database, its linked models and flags are refreshed for the UI, and an error
        /// notification is shown instead.
        /// </summary>
        public override void Delete(DeliveryModel model)
        {
            if (!model.Entity.Id.IsNullOrZero() && model.HasLinkedDocument)
            {
                DbContext.Entry(model.Entity).Reload();
                model.RefreshLinkedTripRowModel();
                model.RefreshLinkedProductTransactionRowModel();
                model.NotifyPropertyChanged(nameof(model.HasLinkedDocument));
                model.NotifyPropertyChanged(nameof(model.HasLinkedTripRow));
                model.NotifyPropertyChanged(nameof(model.HasLinkedProductTransactionRow));
                NotificationAlertManager.Send(Properties.Resources.Default_Tooltips_DeleteDisabled_Text, Properties.Resources.Entities_Default_Properties_Used_Label, Notification.Wpf.NotificationType.Error);
                return;
            }

            // A saved entity is marked for deletion in the shared context, while a new one is just
            // detached so nothing is inserted. First requires the model to be in the editable
            // list. Then the summary is reset and sequences are renumbered.
            FatherCollection.Remove(model.Entity);
            if (!model.Entity.IsNew)
            {
                DbContext.Set<Delivery>().Remove(model.Entity);
            }
            else
            {
                DbContext.Entry(model.Entity).State = EntityState.Detached;
            }
            DeliveryCollectionItemViewModels.Remove(DeliveryCollectionItemViewModels.First(x => x.Model == model));
            ScheduledShippingQuantityWarning = null;
            SetSequences();
        }

        /// <summary>
        /// Sorts by the current Sequence and rewrites each one as its 0-based position, closing
        /// gaps. For example, 0, 2, 3 become 0, 1, 2. When deliveries calculate price and the row
        /// has no quote or contract, the row price becomes the first editable delivery's price, or
        /// 0 if there is none.
        /// </summary>
        public void SetSequences()
        {
            List<DeliveryModel> deliveryModels = ModelsList.OrderBy(x => x.Entity.Sequence).ToList();
            foreach (DeliveryModel entityModel in deliveryModels)
            {
                entityModel.Entity.Sequence = deliveryModels.IndexOf(entityModel);
            }
            if (DeliveryModel.ShouldDeliveryCalculatePrice && !SalesOrderRowCollectionItemViewModel.Model.HasQuoteOrContract)
                SalesOrderRowCollectionItemViewModel.Model.Price = DeliveryCollectionItemViewModels.FirstOrDefault()?.Model.Entity.Price ?? 0;
        }

        public override void Edit(DeliveryModel model) { }

        public override DeliveryModel ModelBuilder(Delivery entity)
        {
            return new DeliveryModel(entity);
        }

        /// <summary>
        /// The cached answer is cleared on every call, so the attachment lookup runs each time
        /// can-execute is evaluated. The result is true only when the linked transaction has a last
        /// attachment.
        /// </summary>
        private bool CanOpenPdf(DeliveryModel deliveryModel)
        {
            if (deliveryModel is null)
            {
                return false;
            }
            hasAttachment = null;
            if (hasAttachment == null)
            {
                if (deliveryModel.LinkedProductTransactionModel is null)
                {
                    hasAttachment = false;
                }
                else
                {
                    hasAttachment = deliveryModel.LinkedProductTransactionModel.GetLastAttachment() != null;
                }
            }
            return (bool)hasAttachment;
        }

        /// <summary>
        /// Opens the linked transaction's last attachment with the operating system's default
        /// handler. Nothing happens if there is no attachment or the file is not found; the
        /// existence check uses ZetaLongPaths so long paths work.
        /// </summary>
        private void OpenPdf(DeliveryModel deliveryModel)
        {
            Attachment attachment = deliveryModel.LinkedProductTransactionModel.GetLastAttachment();

            if (attachment != null)
            {
                string attachmentFullPath = AttachmentModel.GetFullPath(attachment);

                if (ZetaLongPaths.ZlpIOHelper.FileExists(attachmentFullPath))
                {
                    System.Diagnostics.Process.Start(attachmentFullPath);
                }
            }
            
        }

        private bool CanOpenCustomerNotes(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            return true;
        }

        /// <summary>
        /// Uses its own context and looks up the customer of the given row's order. It opens the
        /// notes dialog modally, and SaveChanges runs after the dialog closes, saving the note
        /// edits made in that context. Nothing opens for an unsaved order or a customer id of 0.
        /// </summary>
        private void OpenCustomerNotes(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!salesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId.IsNullOrZero())
                {
                    int customerId = dbContext.Orders.Where(x => x.Id == salesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId).Select(x => x.CustomerId).FirstOrDefault();
                    if (!customerId.IsNullOrZero())
                    {
                        NotesViewModel<Customer, CustomerModel> notesViewModel = new NotesViewModel<Customer, CustomerModel>(dbContext.NoteUsages, dbContext.Notes, new CustomerModel(customerId, dbContext), IsView);
                        NotesWindow notesWindow = new NotesWindow(notesViewModel);
                        WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
                        dbContext.SaveChanges();
                    }
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// The base is disposed first. Reading the two collection properties here builds them if
        /// they were never created, so every item created is disposed before the fields are
        /// cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    foreach (DeliveryCollectionItemViewModel deliveryCollectionItemViewModel in DeliveryCollectionItemViewModels)
                    {
                        deliveryCollectionItemViewModel.Dispose();
                    }
                    _deliveryCollectionItemViewModels = null;

                    foreach (DeliveryCollectionItemViewModel deliveryCollectionItemViewModel in ProcessedDeliveryCollectionItemViewModels)
                    {
                        deliveryCollectionItemViewModel.Dispose();
                    }
                    _processedDeliveryCollectionItemViewModels = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
