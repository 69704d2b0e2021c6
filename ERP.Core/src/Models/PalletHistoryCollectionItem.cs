/*
 * Wraps one product transaction row as an item in a pallet's history list and works out its role
 * for CurrentPallet: whether the row loaded, unloaded or split that pallet, and which account ids
 * the movement runs from and to. The role checks compare the row id with the pallet's inbound and
 * outbound row ids and query the database context for a non-deleted row-to-pallet link. The from
 * and to ids depend on the transaction type's account type and on IsLoad, which is true for
 * inbound rows and for transformation rows whose main quantity is zero or more. DocumentDate
 * prefers IssueDate over DocumentDate when it is set. The command opens the row in a dialog whose
 * editor matches the row's treatment.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Linq;
using System.Windows;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.DynaOutboundProductTransactionRows;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Represents a collection item of <see cref="ProductTransactionRow" /> in a pallet history
    /// </summary>
    public class PalletHistoryCollectionItem : BaseCollectionItemViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        # region Members

        /// <summary>
        /// Created on the first read of OpenProductTransactionRowCommand and reused afterwards, so
        /// every binding shares one command instance.
        /// </summary>
        private DelegateCommand _openProductTransactionRowCommand;
        private int _hierarchicalLevel;
        private Pallet _currentPallet;
        private Pallet _hierarchicalChildPallet;
        /// <summary>
        /// Null until IsPalletSplit is first read or assigned; then holds either the computed
        /// answer or a value forced by the constructor or the setter.
        /// </summary>
        private bool? _isPalletSplit;

        public bool _incompatibleIds;
        #endregion

        #region Commands

        /// <summary>
        ///     Opens the ProductTransactionRow selected
        /// </summary>
        public DelegateCommand OpenProductTransactionRowCommand
        {
            get
            {
                // The command ignores its parameter and always acts on this item's own row.
                if (_openProductTransactionRowCommand == null)
                    _openProductTransactionRowCommand = new DelegateCommand(param => OpenProductTransactionRow());

                return _openProductTransactionRowCommand;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets HierarchicalLevel
        /// </summary>
        public int HierarchicalLevel
        {
            get => _hierarchicalLevel;
            set { _hierarchicalLevel = value; NotifyPropertyChanged("HierarchicalLevel"); }
        }

        /// <summary>
        ///     Gets or sets CurrentPallet
        /// </summary>
        public Pallet CurrentPallet
        {
            get => _currentPallet;
            set { _currentPallet = value; NotifyPropertyChanged("CurrentPallet"); }
        }

        /// <summary>
        ///     Gets or sets HierarchicalChildPallet
        /// </summary>
        public Pallet HierarchicalChildPallet
        {
            get => _hierarchicalChildPallet;
            set { _hierarchicalChildPallet = value; NotifyPropertyChanged("HierarchicalChildPallet"); }
        }

        /// <summary>
        ///     Gets if is pallet load
        /// </summary>
        public bool IsPalletLoad => Model.Entity.Id == CurrentPallet.InboundProductTransactionRowId &&
                       Model.Entity.Id != CurrentPallet.OutboundProductTransactionRowId;

        /// <summary>
        ///     Gets if is pallet unload
        /// </summary>
        public bool IsPalletUnLoad => Model.Entity.Id == CurrentPallet.OutboundProductTransactionRowId && 
            DbContext.ProductTransactionRowPallets
            .Any(x => x.ProductTransactionRowId == Model.Entity.Id && x.PalletId == CurrentPallet.Id && !x.IsDeleted);

        /// <summary>
        ///     Gets or sets IsPalletSplit
        /// </summary>
        public bool IsPalletSplit
        {
            get
            {
                if (!_isPalletSplit.HasValue)
                {
                    // A split is when the row is the pallet's outbound row but no non-deleted
                    // ProductTransactionRowPallets link joins the two. When such a link exists,
                    // IsPalletUnLoad is true instead, so the two flags are never both true. The
                    // result is cached, so the database is queried at most once here, while
                    // IsPalletUnLoad queries on every read.
                    _isPalletSplit = Model.Entity.Id == CurrentPallet.OutboundProductTransactionRowId && !DbContext.ProductTransactionRowPallets
                                         .Any(x => x.ProductTransactionRowId == Model.Entity.Id && x.PalletId == CurrentPallet.Id && !x.IsDeleted);
                }

                return _isPalletSplit.Value;
            }
            // Assigning replaces the cached result, so later reads do not query the database.
            set { _isPalletSplit = value; NotifyPropertyChanged("IsPalletSplit"); }
        }

        /// <summary>
        ///     Gets the TransactionType model
        /// </summary>
        public DynaTransactionTypeModel TransactionTypeModel => new DynaTransactionTypeModel(Model.Entity.ProductTransaction.TransactionType);

        /// <summary>
        ///     Gets if the row is a load
        /// </summary>
        public bool IsLoad => TransactionTypeModel.IsTreatmentIdInbound || (TransactionTypeModel.IsTreatmentIdTransformation && Model.Entity.MainQuantity >= 0);

        /// <summary>
        ///     Gets Document Issue Date
        /// </summary>
        public DateTime DocumentDate => Model.Entity.ProductTransaction.IssueDate.HasValue ? Model.Entity.ProductTransaction.IssueDate.Value : Model.Entity.ProductTransaction.DocumentDate;
        
        /// <summary>
        ///     Gets Starting Id
        /// </summary>
        public int StartingId
        {
            get
            {
                // In deposit-to-deposit transactions the row moves between two deposits. Inbound
                // runs from HolderDepositId to DepositId, and any other treatment runs from
                // DepositId to HolderDepositId. HolderDepositId must hold a value here, or reading
                // Value throws.
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    if (TransactionTypeModel.IsTreatmentIdInbound)
                        return Model.Entity.ProductTransaction.HolderDepositId.Value;

                    return Model.Entity.ProductTransaction.DepositId;
                }

                // Outside deposit transfers, a row that is not a load leaves DepositId toward the
                // counterpart account. Example: a transformation row with MainQuantity -3 is not a
                // load, so StartingId is DepositId and EndingId is the customer, supplier or
                // machine id.
                if (!IsLoad)
                    return Model.Entity.ProductTransaction.DepositId;

                // A load starts at the counterpart account. The first account type that matches
                // wins, and its id must be set or Value throws.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    return Model.Entity.ProductTransaction.CustomerId.Value;

                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    return Model.Entity.ProductTransaction.SupplierId.Value;
                
                if (TransactionTypeModel.IsAccountTypeIdMachine)
                    return Model.Entity.ProductTransaction.MachineId.Value;

                // 0 means none of the known account types matched.
                return 0;
            }
        }

        /// <summary>
        ///     Gets Ending Id
        /// </summary>
        public int EndingId
        {
            get
            {
                // Mirrors StartingId, with the two ids swapped in every branch.
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    if (TransactionTypeModel.IsTreatmentIdInbound)
                        return Model.Entity.ProductTransaction.DepositId;

                    return Model.Entity.ProductTransaction.HolderDepositId.Value;
                }

                // A load ends in DepositId, so a transformation row with a MainQuantity of exactly
                // 0 also ends there.
                if (IsLoad)
                    return Model.Entity.ProductTransaction.DepositId;
                
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    return Model.Entity.ProductTransaction.CustomerId.Value;

                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    return Model.Entity.ProductTransaction.SupplierId.Value;

                if (TransactionTypeModel.IsAccountTypeIdMachine)
                    return Model.Entity.ProductTransaction.MachineId.Value;

                return 0;
            }
        }

        /// <summary>
        ///     Gets Current DepositId
        /// </summary>
        public int CurrentDepositId
        {
            get
            {
                // Gives the same deposit as EndingId for deposit transfers, and DepositId in every
                // other case regardless of load direction. CurrentDeposit looks this id up with
                // First, which throws if no deposit has it.
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    if (TransactionTypeModel.IsTreatmentIdInbound)
                        return Model.Entity.ProductTransaction.DepositId;

                    return Model.Entity.ProductTransaction.HolderDepositId.Value;
                }

                return Model.Entity.ProductTransaction.DepositId;
            }
        }

        /// <summary>
        ///     Gets Current Deposit
        /// </summary>
        public Deposit CurrentDeposit => DbContext.Deposits.First(x => x.Id == CurrentDepositId);

        /// <summary>
        ///     Gets or sets IncompatibleIds
        /// </summary>
        public bool IncompatibleIds
        {
            get => _incompatibleIds;
            set { _incompatibleIds = value; NotifyPropertyChanged("IncompatibleIds"); }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructs a new PalletHistoryCollectionItem
        /// </summary>
        public PalletHistoryCollectionItem(ProductTransactionRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, Pallet pallet, bool? isSplit = null) : base(model, window, dbContext)
        {
            // Set first because the lazy split check reads CurrentPallet.
            CurrentPallet = pallet;

            // A supplied flag is stored without querying the database; when it is omitted, the
            // value is computed on first read.
            if (isSplit.HasValue)
                IsPalletSplit = isSplit.Value;
        }

        #endregion

        #region Commands Methods

            /// <summary>
            ///     Opens the ProductTransactionRow selected
            /// </summary>
            public void OpenProductTransactionRow()
            {
                // Each treatment opens its own edit control for this row id in a modal dialog
                // owned by Window. Each branch then returns, so only one dialog opens.
                if (TransactionTypeModel.IsTreatmentIdInbound)
                {
                    // VE SE É UM RETORNO
                    if (TransactionTypeModel.Entity.IsReturn)
                    {
                        // Return rows get a fixed width of 820 and fit only their height to the
                        // content; the other editors size to both width and height.
                        WindowsManager.OpenWindowDialog(
                            new ViewWindow(
                                new DynaInboundProductTransactionRowReturnEdit(null, Model.Entity.Id),
                                false)
                                {
                                    Width = 820,
                                    SizeToContent = SizeToContent.Height
                                }, Window,
                            "InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");

                        return;
                    }

                    WindowsManager.OpenWindowDialog(
                        new ViewWindow(
                            new DynaInboundProductTransactionRowEdit(null, Model.Entity.Id),
                            false)
                            {
                                SizeToContent = SizeToContent.WidthAndHeight
                            }, Window,
                        "InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");

                    return;
                }

                if (TransactionTypeModel.IsTreatmentIdOutbound)
                {
                    WindowsManager.OpenWindowDialog(
                        new ViewWindow(
                            new DynaOutboundProductTransactionRowEdit(null, Model.Entity.Id),
                            false)
                            {
                                SizeToContent = SizeToContent.WidthAndHeight
                            }, Window,
                        "OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label");

                    return;
                }


                // A row whose treatment is none of inbound, outbound or transformation opens no
                // dialog.
                if (TransactionTypeModel.IsTreatmentIdTransformation)
                {
                    WindowsManager.OpenWindowDialog(
                        new ViewWindow(
                            new DynaTransformationProductTransactionRowEdit(null, Model.Entity.Id),
                            false)
                            {
                                SizeToContent = SizeToContent.WidthAndHeight
                            }, Window,
                        "TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label");
                }
            }
        #endregion
    }
}
