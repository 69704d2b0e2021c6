/*
 * Presents one stock movement row, or one pallet location entry, as a line in a join view with
 * origin, destination, creator and timestamp. From and To are worked out lazily from the
 * transaction's account type and treatment. They look up deposit, machine, supplier or customer
 * names in DbContext, cut them to 30 characters and cache the result in their backing fields. When
 * a PalletLocation is set, its deposit location code replaces both. CanEdit and PrintedBy query
 * the transaction models and the session handler on every read.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionRowJoinViewModelItem : BaseViewModel
    {
        //
        // FIELDS
        //

        private ProductTransactionRow _entity;
        private PalletLocation _palletLocation;
        /// <summary>
        /// _from and _to cache the computed endpoints; _printedBy keeps the last name that was
        /// resolved.
        /// </summary>
        private string        _from;
        private string        _to;
        private bool          _isLast;
        private string        _printedBy;

        //
        // PROPERTIES
        //

        public ProductTransactionRow Entity
        {
            get => _entity;

            set
            {
                _entity = value;
                NotifyPropertyChanged("Entity");
            }
        }

        public PalletLocation PalletLocation
        {
            get => _palletLocation;

            set
            {
                _palletLocation = value;
                NotifyPropertyChanged("PalletLocation");
            }
        }

        public string From
        {
            get
            {
                // The lookup runs only while the cached value is null or whitespace. Once a name
                // is found or assigned through the setter, later changes to Entity or
                // PalletLocation no longer affect it.
                if (string.IsNullOrWhiteSpace(_from))
                {
                    if (Entity is not null && PalletLocation is null)
                    {
                        // Deposit account type: inbound movements come from the holder deposit and
                        // all others from the transaction's own deposit; To mirrors this.
                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                            {
                                _from = _trimString(
                                    DbContext.Deposits.FirstOrDefault(x => x.Id == Entity.ProductTransaction.HolderDepositId).Description ?? string.Empty);
                            }
                            else
                            {
                                // First throws InvalidOperationException when no record has the
                                // id, so these branches need the referenced deposit, supplier or
                                // customer to exist.
                                _from = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                        }

                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.MachineAccountTypeId)
                        {
                            // For the machine account type, the sign of the quantity sets the
                            // direction: a positive MainQuantity reads as leaving the machine,
                            // while zero or negative reads as leaving the deposit.
                            if (Entity.MainQuantity > 0)
                            {
                                _from = _trimString(DbContext.Machines.FirstOrDefault(x => x.Id == Entity.ProductTransaction.MachineId).Description ?? string.Empty);
                            }
                            else
                            {
                                _from = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                        }

                        // Supplier account type: inbound comes from the supplier, anything else
                        // from the deposit.
                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                            {
                                _from = _trimString(DbContext.Suppliers.First(x => x.Id == Entity.ProductTransaction.SupplierId).Name1);
                            }
                            else
                            {
                                _from = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                        }

                        // Customer account type: outbound comes from the deposit, anything else
                        // from the customer.
                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                            {
                                _from = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                            else
                            {
                                _from = _trimString(DbContext.Customers.First(x => x.Id == Entity.ProductTransaction.CustomerId).Name1);
                            }
                        }
                    }

                    // This check comes after the account-type branches, which only run when
                    // PalletLocation is null, so whenever a pallet location is present its code is
                    // the result.
                    if (PalletLocation is not null)
                    {
                        _from = PalletLocation.DepositLocation.Code;
                    }
                }

                return _from;
            }

            set
            {
                _from = value;
                NotifyPropertyChanged("From");
            }
        }

        public string To
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_to))
                {
                    // Same account-type rules as From with the ends swapped. For example, an
                    // inbound supplier row gives the supplier name for From and the deposit
                    // description for To.
                    if (Entity is not null && PalletLocation is null)
                    {
                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                            {
                                _to = _trimString(DbContext.Deposits.FirstOrDefault(x => x.Id == Entity.ProductTransaction.DepositId).Description ?? string.Empty);
                            }
                            else
                            {
                                // For deposit movements that aren't inbound, the destination is
                                // the holder deposit.
                                _to = _trimString(DbContext.Deposits.FirstOrDefault(x => x.Id == Entity.ProductTransaction.HolderDepositId).Description ?? string.Empty);
                            }
                        }

                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.MachineAccountTypeId)
                        {
                            // MainQuantity 5 gives machine to deposit, while -5 or 0 gives deposit
                            // to machine, matching the From getter.
                            if (Entity.MainQuantity > 0)
                            {
                                _to = _trimString(DbContext.Deposits.FirstOrDefault(x => x.Id == Entity.ProductTransaction.DepositId).Description ?? string.Empty);
                            }
                            else
                            {
                                _to = _trimString(DbContext.Machines.FirstOrDefault(x => x.Id == Entity.ProductTransaction.MachineId).Description ?? string.Empty);
                            }
                        }

                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                            {
                                _to = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                            else
                            {
                                _to = _trimString(DbContext.Suppliers.First(x => x.Id == Entity.ProductTransaction.SupplierId).Name1);
                            }
                        }

                        if (Entity.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
                        {
                            if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                            {
                                // Outbound customer movements end at the customer; all others end
                                // at the deposit.
                                _to = _trimString(DbContext.Customers.First(x => x.Id == Entity.ProductTransaction.CustomerId).Name1);
                            }
                            else
                            {
                                _to = _trimString(DbContext.Deposits.First(x => x.Id == Entity.ProductTransaction.DepositId).Description);
                            }
                        }
                    }

                    if (PalletLocation is not null)
                    {
                        _to = PalletLocation.DepositLocation.Code;
                    }
                }

                return _to;
            }

            set
            {
                _to = value;
                NotifyPropertyChanged("To");
            }
        }

        public bool CanEdit
        {
            // Requires Entity to be set, because it reads Entity.ProductTransaction directly,
            // unlike From and To, which check for it first.
            get
            {
                // Each treatment's CanOpen fills an out flag, and this property returns the
                // negation of that flag. Treatments other than inbound, outbound and
                // transformation give false.
                if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                {
                    DynaInboundProductTransactionModel.CanOpen(Entity.ProductTransactionId, out var canEdit, out var _);

                    return !canEdit;
                }

                if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                {
                    DynaOutboundProductTransactionModel.CanOpen(Entity.ProductTransactionId, out var canEdit, out var _);

                    return !canEdit;
                }

                if (Entity.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                {
                    DynaTransformationProductTransactionModel.CanOpen(Entity.ProductTransactionId, out var canEdit, out var _);

                    return !canEdit;
                }

                return false;
            }
        }

        public bool IsLast
        {
            get => _isLast;

            set
            {
                _isLast = value;
                NotifyPropertyChanged("IsLast");
            }
        }

        public string PrintedBy
        {
            get
            {
                // Uses the transaction's user when a row is present, treating a null UserId as 0,
                // and the pallet location's user otherwise.
                var userId = Entity is not null ? Entity.ProductTransaction.UserId.GetValueOrDefault() : PalletLocation.UserId;

                var authenticationEntity = SessionHandler.GetAuthenticationEntity(userId);

                // A matching authentication entity gives a personal-information string, and
                // failing that the plain username is used. When neither is found, the value from
                // the previous read is returned, or null on the first read.
                if (authenticationEntity is null)
                {
                    var user = SessionHandler.GetUser(userId);

                    if (user is not null)
                    {
                        _printedBy = user.Username;
                    }
                }
                else
                {
                    _printedBy = new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
                }

                return _printedBy;
            }
        }
        /// <summary>
        /// Converts the stored timestamp with DateTime.ToLocalTime on every read.
        /// </summary>
        public DateTime CreatedAt => Entity.CreatedAt.ToLocalTime();

        public ProductTransactionRowJoinViewModelItem(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext) : base(true)
        {
            Entity    = productTransactionRow;
            // DbContext is kept for the lazy lookups in From and To, which query only when those
            // getters are first read.
            DbContext = dbContext;
        }

        private string _trimString(string description)
        {
            // Keeps at most the first 30 characters: a 45-character description is cut to its
            // first 30, while a 12-character one is returned whole.
            return description.Substring(0, Math.Min(30, description.Length));
        }
    }
}
