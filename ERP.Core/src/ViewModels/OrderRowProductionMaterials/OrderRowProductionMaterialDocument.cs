/*
 * Holds one document as a flat record of identifiers, quantities and holder data, plus derived
 * columns and a command that opens it; the document is a purchase order, a reservation or a
 * product transaction. Type carries display text. It is compared with the purchase-order and
 * reservation resource labels, and otherwise matched against a non-deleted
 * TransactionType.Description to find the transaction type. Load and Unload split MainQuantity
 * according to that type's treatment, while Ordered and Reserved take it only for purchase orders
 * and reservations. The entity properties, Load, Unload and OpenDocument open a new database
 * context on each call that queries.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.Reservations;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.OrderRowProductionMaterials
{
    public class OrderRowProductionMaterialDocument
    {

        /// <summary>
        /// Created on first read of OpenDocumentCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _openDocumentCommand;

        public int DocumentId { get; set; }

        public string Type { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string HolderCode { get; set; }

        public string HolderName { get; set; }

        /// <summary>
        /// Holds 0 when the constructor received a null deposit id.
        /// </summary>
        public int DepositId { get; set; }

        /// <summary>
        /// Each read runs a fresh query and returns null when no deposit has this id, for example
        /// when DepositId is 0 and no such row exists.
        /// </summary>
        public Deposit Deposit
        {
            get
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Deposits.Where(x => x.Id == DepositId).FirstOrDefault();
                }
            }
        }

        public bool IsClosed { get; set; }

        public int MainMeasureUnitId { get; set; }

        public MeasureUnit MainMeasureUnit
        {
            get
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == MainMeasureUnitId).FirstOrDefault();
                }
            }
        }

        public int AlternativeMeasureUnitId { get; set; }

        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == AlternativeMeasureUnitId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Nullable, unlike the main and alternative unit ids.
        /// </summary>
        public int? InvoiceMeasureUnitId { get; set; }

        /// <summary>
        /// When InvoiceMeasureUnitId is null, no row's Id equals it, so the query returns null.
        /// </summary>
        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.MeasureUnits.Where(x => x.Id == InvoiceMeasureUnitId).FirstOrDefault();
                }
            }
        }

        public decimal MainQuantity { get; set; }

        public decimal AlternativeQuantity { get; set; }

        public decimal? InvoiceQuantity { get; set; }

        public decimal? LoadFrom { get; set; }

        /// <summary>
        /// Returns 0 for purchase orders and for any Type that matches no non-deleted transaction
        /// type, even when LoadFrom is set. For a matched type, LoadFrom wins first, before the
        /// not-managed and deposit checks. After that, inbound types give MainQuantity and
        /// transformations give it only when it is not negative. For example, inbound with quantity
        /// 5 gives 5, while a transformation with -3 gives 0 here and 3 from Unload.
        /// </summary>
        public decimal Load
        {
            get
            {
                if (Type != Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label)
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The type is found by its description text, so Type must exactly match
                        // the Description of a non-deleted transaction type.
                        var transactionType = db.TransactionTypes.Where(x => x.Description == Type && !x.IsDeleted).FirstOrDefault();
                        if (transactionType != null)
                        {
                            // The model is disposed as soon as the flags have been read, on every
                            // return path.
                            using (var transactionTypeModel = new DynaTransactionTypeModel(transactionType))
                            {
                                if (LoadFrom.HasValue)
                                {
                                    return LoadFrom.Value;
                                }

                                // Types flagged as not managed, or as deposit accounts, never
                                // contribute load unless LoadFrom is set.
                                if (transactionTypeModel.IsIsManagementIdNotManaged)
                                {
                                    return 0;
                                }

                                if (transactionTypeModel.IsAccountTypeIdDeposit)
                                {
                                    return 0;
                                }

                                if (transactionTypeModel.IsTreatmentIdInbound)
                                {
                                    return MainQuantity;
                                }

                                // A quantity of exactly 0 passes this test but still yields 0.
                                if (transactionTypeModel.IsTreatmentIdTransformation && MainQuantity >= 0)
                                {
                                    return MainQuantity;
                                }
                            }
                        }
                    }
                }
                return 0;
            }
        }

        public decimal? UnloadFrom { get; set; }

        /// <summary>
        /// Mirrors Load for the outgoing side: UnloadFrom wins first, not-managed and deposit types
        /// give 0, outbound types give MainQuantity, and transformations give the absolute value of
        /// a negative quantity. For example, a transformation with -3 gives 3, and one with +4
        /// gives 0.
        /// </summary>
        public decimal Unload
        {
            get
            {
                if (Type != Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label)
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var transactionType = db.TransactionTypes.Where(x => x.Description == Type && !x.IsDeleted).FirstOrDefault();
                        if (transactionType != null)
                        {
                            using (var transactionTypeModel = new DynaTransactionTypeModel(transactionType))
                            {
                                if (UnloadFrom.HasValue)
                                {
                                    return UnloadFrom.Value;
                                }

                                if (transactionTypeModel.IsIsManagementIdNotManaged)
                                {
                                    return 0;
                                }

                                if (transactionTypeModel.IsAccountTypeIdDeposit)
                                {
                                    return 0;
                                }

                                if (transactionTypeModel.IsTreatmentIdOutbound)
                                {
                                    return MainQuantity;
                                }

                                // A negative transformation quantity is reported as a positive
                                // unload, so Load and Unload are never both non-zero for the same
                                // transformation row.
                                if (transactionTypeModel.IsTreatmentIdTransformation && MainQuantity < 0)
                                {
                                    return Math.Abs(MainQuantity);
                                }
                            }
                        }
                    }
                }
                return 0;
            }
        }

        public bool IsPalletLinked { get; set; }

        /// <summary>
        /// Needs no database access; only a Type equal to the purchase-order resource label yields
        /// MainQuantity.
        /// </summary>
        public decimal Ordered
        {
            get
            {
                if (Type == Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label)
                {
                    return MainQuantity;
                }
                return 0;
            }
        }

        /// <summary>
        /// Only a Type equal to the reservation resource label yields MainQuantity; all other types
        /// give 0.
        /// </summary>
        public decimal Reserved
        {
            get
            {
                if (Type == Resources.Entities_ReservationRow_Properties_Reservation_Label)
                {
                    return MainQuantity;
                }
                return 0;
            }
        }

        /// <summary>
        /// The command ignores its parameter and always opens this record's own document.
        /// </summary>
        public DelegateCommand OpenDocumentCommand
        {
            get
            {
                if (_openDocumentCommand == null)
                {
                    _openDocumentCommand = new DelegateCommand((param) => OpenDocument());
                }

                return _openDocumentCommand;
            }
        }

        /// <summary>
        /// The optional loadFrom and unloadFrom overrides default to null, so Load and Unload
        /// derive their values from the transaction type unless a caller passes explicit amounts.
        /// </summary>
        public OrderRowProductionMaterialDocument(int documentId, string type, string documentNumber, DateTime documentDate, string holderCode, string holderName, int? depositId, bool isClosed, int mainMeasureUnitId, decimal mainQuantity, int alternativeMeasureUnitId, decimal alternativeQuantity, int? invoiceMeasureUnitId, decimal? invoiceQuantity, decimal? loadFrom = null, decimal? unloadFrom = null, bool isPalletLinked = false)
        {
            DocumentId = documentId;
            Type = type;
            DocumentNumber = documentNumber;
            DocumentDate = documentDate;
            HolderCode = holderCode;
            HolderName = holderName;
            // A null deposit id is stored as 0, because DepositId is not nullable.
            DepositId = depositId.GetValueOrDefault();
            IsClosed = isClosed;
            MainMeasureUnitId = mainMeasureUnitId;
            MainQuantity = mainQuantity;
            AlternativeMeasureUnitId = alternativeMeasureUnitId;
            AlternativeQuantity = alternativeQuantity;
            InvoiceMeasureUnitId = invoiceMeasureUnitId;
            InvoiceQuantity = invoiceQuantity;
            LoadFrom = loadFrom;
            UnloadFrom = unloadFrom;
            IsPalletLinked = isPalletLinked;
        }

        /// <summary>
        /// Chooses the editor from Type: purchase order and reservation labels open their own edit
        /// windows. Any other text is looked up as a transaction type and opened by its treatment.
        /// A Type that matches no transaction type opens nothing.
        /// </summary>
        private void OpenDocument()
        {
            if (Type == Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label)
            {
                // The purchase order window opens maximized, whereas the reservation window below
                // only sets manual sizing.
                WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, DocumentId, false), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, Resources.PurchaseOrders_PurchaseOrderEdit_Title_Label);
            }
            else if (Type == Resources.Entities_ReservationRow_Properties_Reservation_Label)
            {
                WindowsManager.OpenWindow(new EditWindow(new ReservationEdit(null, DocumentId), false) { SizeToContent = SizeToContent.Manual }, Resources.Reservations_ReservationEdit_Title_Label);
            }
            else
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var transactionType = db.TransactionTypes.Where(x => x.Description == Type && !x.IsDeleted).FirstOrDefault();
                    if (transactionType != null)
                    {
                        using (var transactionTypeModel = new DynaTransactionTypeModel(transactionType))
                        {
                            DynaWindow window = null;
                            if (transactionTypeModel.IsTreatmentIdInbound)
                            {
                                var dynaInboundProductTransactionEdit = new DynaInboundProductTransactionEdit(null, DocumentId);
                                window = new ViewWindow(dynaInboundProductTransactionEdit, false);
                            }
                            else if (transactionTypeModel.IsTreatmentIdOutbound)
                            {
                                var dynaOutboundProductTransactionEdit = new DynaOutboundProductTransactionEdit(null, DocumentId);
                                window = new ViewWindow(dynaOutboundProductTransactionEdit, false);
                            }
                            else if (transactionTypeModel.IsTreatmentIdTransformation)
                            {
                                var dynaTransformationProductTransactionEdit = new DynaTransformationProductTransactionEdit(null, DocumentId);
                                DynaTransformationProductTransactionEditViewModel viewModel = dynaTransformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel;
                                // When CustomizedCode.IsDallavik() returns true, the
                                // transformation opens in an EditWindow with IsForcedView false;
                                // otherwise it opens in a ViewWindow with IsForcedView true.
                                if (CustomizedCode.IsDallavik())
                                {
                                    viewModel.IsForcedView = false;
                                    // Raised right after IsForcedView changes, so anything bound
                                    // to CanSaveTransaction reads it again.
                                    viewModel.NotifyPropertyChanged("CanSaveTransaction");
                                    window = new EditWindow(dynaTransformationProductTransactionEdit, false);
                                }
                                else
                                {
                                    viewModel.IsForcedView = true;
                                    viewModel.NotifyPropertyChanged("CanSaveTransaction");
                                    window = new ViewWindow(dynaTransformationProductTransactionEdit, false);
                                }
                            }
                            // If a transaction type has none of the three treatments, window stays
                            // null and nothing opens.
                            if (window == null)
                            {
                                return;
                            }
                            // Applied to whichever of the three window kinds was chosen, so every
                            // transaction window opens maximized with manual sizing.
                            window.WindowState = WindowState.Maximized;
                            window.SizeToContent = SizeToContent.Manual;
                            // The title is the view-title resource text followed by a space and
                            // the transaction type's description.
                            WindowsManager.OpenWindow(window, App.Resources.GetByKey("ProductTransactions.View.Title.Label") + " " + transactionTypeModel.Entity.Description);
                        }
                    }
                }
            }
        }
    }
}
