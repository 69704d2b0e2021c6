/*
 * Wraps one stored product-movement document and its rows, and adds what the screens, printouts
 * and saving logic need around it. The static checks decide whether a document may be opened and
 * whether it must be read-only, based on locks, accounting states, blocked dates and a
 * customer-specific linked-row rule. Most getters open a short-lived database context on each
 * read. The transaction type model and the two row-model lists are loaded once into fields and
 * stay there until CleanUp disposes and clears them. Save runs a fixed sequence: state promotion,
 * attach, first save, document numbering, second save, UpdatedAt roll-up, then row sync. Delete
 * soft-deletes the document and undoes each row's pallets, reservations, production order closure,
 * purchase request state, waste and links before a single save.
 */
using ERP.Core.Components;
using ERP.Core.Components.ProductsValues;
using ERP.Core.Helpers;
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Properties;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Newtonsoft.Json;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Xml.Serialization;
using static ERP.Core.Models.PurchaseRequestModel;
using static ERP.Core.ViewModels.CountersViewModel;
using static ERP.Domain.Components.SessionHandler;
using static ERP.Domain.Helpers.LockHelpers;
using static ERP.Domain.Properties.Resources;
using static ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Wraps one ProductTransaction entity. Each read of a Holder*, Deposit, Customer, Supplier,
    /// Machine, State, HasRows or IsDocumentLocked property queries the database again, so repeated
    /// reads cost repeated round trips. The transaction type and the row lists are loaded once and
    /// cached instead.
    /// </summary>
    public class DynaTransformationProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null means the outbound row models have not been loaded yet. The
        /// DynaOutboundProductTransactionRowModels getter fills it, and CleanUp disposes each entry
        /// and sets it back to null.
        /// </summary>
        private List<DynaOutboundProductTransactionRowModel> _dynaOutboundProductTransactionRowModels;
        /// <summary>
        /// Same cache rule as the outbound list: null until the
        /// DynaTransformationProductTransactionRowModels getter runs, and cleared again by CleanUp.
        /// </summary>
        private List<DynaTransformationProductTransactionRowModel> _dynaTransformationProductTransactionRowModels;
        /// <summary>
        /// Unlike the two cached lists above, this one is never filled from the database. It
        /// becomes an empty list on first read and is otherwise replaced through its setter.
        /// CleanUp does not touch it.
        /// </summary>
        private List<DynaTransformationProductTransactionRowModel> _dynaTransformationProductTransactionRowModelsToValidate;

        /// <summary>
        /// A new list is built on every read, so a caller can add paths to it without changing what
        /// later reads return. Each entry is a dotted eager-load path covering the header's
        /// navigations, its rows, and the rows' pallets.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string>
                    {
                        "TransactionType",
                        "Customer",
                        "HolderDeposit",
                        "Supplier",
                        "Machine",
                        "StateIdComboBoxItem",
                        "Deposit.City.Province",
                        "ProductTransactionRows",
                        "ProductTransactionRows.MainMeasureUnit",
                        "ProductTransactionRows.AlternativeMeasureUnit",
                        "ProductTransactionRows.Product",
                        "ProductTransactionRows.ProductionOrderRow",
                        "ProductTransactionRows.ProductionOrderRow.Order",
                        "ProductTransactionRows.ProductTransaction",
                        "ProductTransactionRows.ProductTransaction.ProductTransactionRows",
                        "ProductTransactionRows.ProductTransactionRowPallets",
                        "ProductTransactionRows.ProductTransactionRowPallets.Pallet",
                        "ProductTransactionRows.ProductTransactionRowPallets.ProductTransactionRow",
                    };
            }
        }
        /// <summary>
        /// Returns false only when the current user already holds the lock on this document, which
        /// stops a second window from opening it. Otherwise the document opens, and isView tells
        /// whether it must be read-only.
        /// </summary>
        public static bool CanOpen(int id, out bool isView, out List<string> Reasons)
        {
            // The context lives only for this call, and IsBlocked runs all of its queries on the
            // same context.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                isView = false;
                Reasons = new List<string>();

                // Only a lock held by the current user refuses the open. A lock held by another
                // user is turned into a reason by IsBlocked, which leads to a read-only open
                // rather than a refusal.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out string documentNumber) == LockStates.LockedByCurrentUser)
                {
                    // On this refusal path the list holds just this one message and isView stays
                    // false.
                    Reasons.Add(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DocumentBlockedByMe.ToString()).ToString());
                    return false;
                }
                else
                {
                    // IsBlocked hands back its own list, so the list created above is discarded on
                    // this path.
                    isView = IsBlocked(id, dbContext, out Reasons);
                    return true;
                }
            }
        }
        /// <summary>
        /// Returns true when at least one reason to open read-only exists. A missing or deleted
        /// document returns false with no reasons.
        /// </summary>
        public static bool IsBlocked(int id, ErpDatabaseContainer dbContext, out List<string> Reasons)
        {
            // Rows are included so the customer-specific linked-row check further down can read
            // ProductTransactionRows without another query.
            ProductTransaction productTransaction = dbContext
                .ProductTransactions
                .Include(p => p.ProductTransactionRows)
                .Where(x => !x.IsDeleted && x.Id == id)
                .FirstOrDefault();
            Reasons = new List<string>();

            if (productTransaction != null)
            {
                // The table id is looked up but never used; First throws if the ProductTransaction
                // entry is missing from Tables.
                int productTransactionEntityId = dbContext.Tables.Where(x => x.EntityName == typeof(ProductTransaction).Name).First().Id;

                // A null or zero state skips the accounting-state check, so a document without a
                // state is never read-only because of its state.
                if (!productTransaction.StateId.IsNullOrZero())
                {
                    bool stateIdIsAccountedOrWaitingForAccounting = false;
                    // When the setting is on, SentForAccounting also locks the document; otherwise
                    // only WaitingForAccounting and Accounted do.
                    if (AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly"))
                    {
                        if (productTransaction.StateId == SentForAccountingStateId
                            || productTransaction.StateId == WaitingForAccountingStateId
                            || productTransaction.StateId == AccountedStateId)
                        {
                            stateIdIsAccountedOrWaitingForAccounting = true;
                        }
                    }
                    else
                    {
                        if (productTransaction.StateId == WaitingForAccountingStateId
                            || productTransaction.StateId == AccountedStateId)
                        {
                            stateIdIsAccountedOrWaitingForAccounting = true;
                        }
                    }
                    
                    if (stateIdIsAccountedOrWaitingForAccounting)
                    {
                        // The message template is filled with the state's display text. That text
                        // is found by reading the ComboBoxItem's NameResourceKey for the current
                        // StateId and resolving that key through the resources.
                        Reasons.Add(string.Format(App.Resources.GetByKey(
                            "AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.StateBlocked.ToString())
                            .ToString(), App.Resources
                            .GetByKey(dbContext
                            .ComboBoxItems
                            .Where(x => x.Id == productTransaction.StateId && !x.IsDeleted)
                            .Select(x => x.NameResourceKey)
                            .FirstOrDefault())));
                    }
                }

                // The date rule is checked independently of the state, so a document can collect
                // both a state reason and a date reason.
                if (ProductsValues.IsDateBlocked(productTransaction.DocumentDate))
                {
                    Reasons.Add(App.Resources
                        .GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DateBlocked
                        .ToString()).ToString());
                }

                // This is a fresh lock lookup. Only LockedByOtherUser adds a reason, and the
                // documentNumber returned through the out value is placed in that message.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out string documentNumber) == LockStates.LockedByOtherUser)
                {
                    Reasons.Add(string.Format(App.Resources
                        .GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DocumentBlocked.ToString()), documentNumber));
                }

                // This block applies only where CustomizedCode reports the matching installation.
                // Everywhere else it adds nothing.
                if (CustomizedCode.IsDallavik())
                {
                    // For Dallavik only, this one user is refused editing of this one transaction
                    // type once any live row is linked to another row.
                    if (SessionHandler.GetUser()?.Id == 67 && productTransaction.TransactionTypeId == 53)
                    {
                        // Only live rows count here. A deleted row that still has a
                        // LinkedProductTransactionRowId does not refuse editing.
                        if (productTransaction.ProductTransactionRows.Any(x => x.LinkedProductTransactionRowId.HasValue && !x.IsDeleted))
                        {
                            Reasons.Add(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.EditDenied.ToString()).ToString());
                        }
                    }
                }

                // Several checks can fire together. For example, an Accounted state plus a blocked
                // document date gives two reasons, and the method returns true.
                return Reasons.Any();
            }

            return false;
        }
        /// <summary>
        /// Convenience overload that opens its own context and throws away the reasons, keeping
        /// only the yes or no answer.
        /// </summary>
        public static bool IsBlocked(int id)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                return IsBlocked(id, dbContext, out List<string> Reasons);
        }

        /// <summary>
        /// Read from InstallationUtils on every access; nothing is stored on the model.
        /// </summary>
        public string HeadquartersInformation => InstallationUtils.HeadquarterInformations;
        /// <summary>
        /// Lists distinct non-empty applicants of the purchase requests on live rows, for example
        /// "A, B". This loads the row models on first use.
        /// </summary>
        public string ApplicantNames 
        {
            get
            {
                // Rows without a purchase request are filtered out before PurchaseRequestModel is
                // read, and blank applicant names are dropped. When nothing remains, string.Join
                // returns an empty string.
                List<string> list = DynaTransformationProductTransactionRowModels
                    .Where(x => !x.Entity.IsDeleted
                                && x.Entity.PurchaseRequestId.HasValue
                                && x.PurchaseRequestModel.ApplicantUser != null && x.PurchaseRequestModel.ApplicantUser != string.Empty)
                    .Select(x => x.PurchaseRequestModel.ApplicantUser).Distinct().ToList();
                return string.Join(", ", list);
            }
        }
        /// <summary>
        /// Loaded once, detached and ordered by row number then id. Later changes in the database
        /// are not seen until CleanUp clears the cache.
        /// </summary>
        public List<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowModels
        {
            get
            {
                // The Include paths eager-load the purchase order, delivery, charge and production
                // order chains. The row models can therefore read those navigations after this
                // short-lived context is disposed, because AsNoTracking leaves the entities
                // detached.
                if (_dynaOutboundProductTransactionRowModels == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._dynaOutboundProductTransactionRowModels = new List<DynaOutboundProductTransactionRowModel>(
                            dbContext.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.PurchaseOrderRow))
                            .Include($"{nameof(ProductTransactionRow.PurchaseOrderRow)}.{nameof(PurchaseOrderRow.PurchaseOrder)}")
                            .Include(nameof(ProductTransactionRow.Delivery))
                            .Include($"{nameof(ProductTransactionRow.Delivery)}.{nameof(Delivery.SalesOrderRow)}")
                            .Include($"{nameof(ProductTransactionRow.Delivery)}.{nameof(Delivery.SalesOrderRow)}.{nameof(SalesOrderRow.Order)}")
                            .Include(nameof(ProductTransactionRow.Charge))
                            .Include($"{nameof(ProductTransactionRow.Charge)}.{nameof(Charge.SalesOrderRow)}")
                            .Include($"{nameof(ProductTransactionRow.Charge)}.{nameof(Charge.SalesOrderRow)}.{nameof(SalesOrderRow.Order)}")
                            .Include(nameof(ProductTransactionRow.ProductionOrderRow))
                            .Include($"{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}.{nameof(Order.Customer)}")
                            .Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                            .Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}")
                            .Include(nameof(ProductTransactionRow.ProductCategory))
                            .Include(nameof(ProductTransactionRow.MainMeasureUnit))
                            .Include(nameof(ProductTransactionRow.AlternativeMeasureUnit))
                            .Include(nameof(ProductTransactionRow.InvoiceMeasureUnit))
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include(nameof(ProductTransactionRow.Certification))
                            .Where(x => x.ProductTransactionId == this.Entity.Id && !x.IsDeleted)
                            .OrderBy(x => x.RowNumber)
                            .ThenBy(x => x.Id)
                            .AsNoTracking()
                            .ToList()
                            .Select(x => new DynaOutboundProductTransactionRowModel(x)));
                    }
                }
                return _dynaOutboundProductTransactionRowModels;
            }
        }
        /// <summary>
        /// The printed-by text comes from the authentication entity's personal information when
        /// Entity.UserId has one. Otherwise it falls back to the user's Username, and to an empty
        /// string when no user is found either. For a new document, UserId is the session user set
        /// in the constructor.
        /// </summary>
        public string PrintedBy 
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(Entity.UserId);
                    if (user != null)
                        return user.Username;
                    else
                        return "";
                }
                else
                {
                    var authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);

                    return authenticationEntityModel.PersonalInformationsString;
                }
            }
        }
        /// <summary>
        /// Each Holder* getter opens its own context on every read, picks the source by the account
        /// type, and uses First, so it throws if the referenced record is missing.
        /// </summary>
        public string HolderNameAsync
        {
            // The account-type flags are tested in the order customer, supplier, machine, deposit,
            // and only the first match is queried. Machines and deposits supply their Description
            // as the name. Any other account type gives an empty string.
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.Name1).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.Name1).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdMachine)
                    {
                        return dbContext.Machines.Where(x => x.Id == this.Entity.MachineId).Select(x => x.Description).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return dbContext.Deposits.Where(x => x.Id == this.Entity.HolderDepositId).Select(x => x.Description).First();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same branch order as HolderNameAsync but returns each source's Code column,
        /// including for machines and deposits.
        /// </summary>
        public string HolderCodeAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.Code).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.Code).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdMachine)
                    {
                        return dbContext.Machines.Where(x => x.Id == this.Entity.MachineId).Select(x => x.Code).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return dbContext.Deposits.Where(x => x.Id == this.Entity.HolderDepositId).Select(x => x.Code).First();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Only customers and suppliers carry a fiscal code here. Machine, deposit and other
        /// holders get an empty string.
        /// </summary>
        public string HolderFiscalCode
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.FiscalCode).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.FiscalCode).First();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Machines have no address branch, so a machine holder falls through to the empty string.
        /// </summary>
        public string HolderAddressAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.Address).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.Address).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return dbContext.Deposits.Where(x => x.Id == this.Entity.HolderDepositId).Select(x => x.Address).First();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Formatted as "Cap City (ProvinceCode)", for example "20100 Milano (MI)". A missing city
        /// or province leaves empty parts but keeps the spaces and parentheses.
        /// </summary>
        public string HolderLocationAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var city = string.Empty;
                    var cityCode = string.Empty;
                    var locationCap = string.Empty;

                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        // City and City.Province are eager-loaded so the null checks below can
                        // read them without a second query.
                        var customer = dbContext.Customers.Include(c => c.City).Include(c => c.City.Province).Where(x => x.Id == this.Entity.CustomerId).First();
                        city = customer.City != null ? customer.City.Name : string.Empty;
                        cityCode = customer.City != null && customer.City.Province != null ? customer.City.Province.Code : string.Empty;
                        // Cap is used as stored. A null Cap is treated as empty by string
                        // concatenation, so the result then starts with a space.
                        locationCap = customer.Cap;

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        var supplier = dbContext.Suppliers.Include(c => c.City).Include(c => c.City.Province).Where(x => x.Id == this.Entity.SupplierId).First();
                        city = supplier.City != null ? supplier.City.Name : string.Empty;
                        cityCode = supplier.City != null && supplier.City.Province != null ? supplier.City.Province.Code : string.Empty;
                        locationCap = supplier.Cap;

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        var deposit = dbContext.Deposits.Include(c => c.City).Include(c => c.City.Province).Where(x => x.Id == this.Entity.HolderDepositId).First();
                        city = deposit.City != null ? deposit.City.Name : string.Empty;
                        cityCode = deposit.City != null && deposit.City.Province != null ? deposit.City.Province.Code : string.Empty;
                        locationCap = deposit.Cap;

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Customer and deposit holders use the destination's distance when a destination is set,
        /// suppliers use the plant's; a missing record or a null distance gives 0.
        /// </summary>
        public decimal HolderDestinationDistanceAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        // Example: a customer with DestinationId 0 reads the customer's own
                        // Distance, while DestinationId 12 reads destination 12's Distance.
                        // DefaultIfEmpty keeps First from throwing when no record matches, and
                        // GetValueOrDefault turns a null distance into 0.
                        return this.Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault()
                            : dbContext.Destinations.Where(x => x.Id == this.Entity.DestinationId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        // For suppliers the override is chosen by PlantId, not DestinationId.
                        return this.Entity.PlantId.IsNullOrZero()
                            ? dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault()
                            : dbContext.Plants.Where(x => x.Id == this.Entity.PlantId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return this.Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Deposits.Where(x => x.Id == this.Entity.HolderDepositId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault()
                            : dbContext.Destinations.Where(x => x.Id == this.Entity.DestinationId).Select(x => x.Distance).DefaultIfEmpty(default).First().GetValueOrDefault();
                    }
                    else
                    {
                        // Machine holders and any other account type have no distance and return
                        // 0.
                        return default;
                    }
                }
            }
        }
        public string HolderDestinationPointAddressAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        // The destination address, or the plant address for suppliers, replaces
                        // the holder's own address when the id is set. Unlike the distance getter
                        // these lookups use First, so a set id with no matching record throws.
                        return !this.Entity.DestinationId.IsNullOrZero() ? dbContext.Destinations.Where(x => x.Id == this.Entity.DestinationId).Select(x => x.Address).First()
                            : dbContext.Customers.Where(x => x.Id == this.Entity.CustomerId).Select(x => x.Address).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        // For suppliers the plant address is used when PlantId is non-zero;
                        // otherwise the supplier's own address is used.
                        return !this.Entity.PlantId.IsNullOrZero() ? dbContext.Plants.Where(x => x.Id == this.Entity.PlantId).Select(x => x.Address).First()
                            : dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Select(x => x.Address).First();
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return !this.Entity.DestinationId.IsNullOrZero() ? dbContext.Destinations.Where(x => x.Id == this.Entity.DestinationId).Select(x => x.Address).First()
                            : dbContext.Deposits.Where(x => x.Id == this.Entity.HolderDepositId).Select(x => x.Address).First();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// The destination, or the plant for suppliers, overrides the holder's own location when it
        /// exists. The holder record is still loaded with First and must exist.
        /// </summary>
        public string HolderDestinationPointLocationAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var city = string.Empty;
                    var cityCode = string.Empty;
                    var locationCap = string.Empty;

                    if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        var customer = dbContext.Customers.Include(c => c.City).Include(c => c.City.Province).Where(x => x.Id == this.Entity.CustomerId).First();
                        // FirstOrDefault lets a zero DestinationId, or a destination that no
                        // longer exists, fall back to the customer's own location instead of
                        // throwing.
                        var destination = dbContext.Destinations.Include(d => d.City).Include(d => d.City.Province).Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();

                        if (destination != null)
                        {
                            city = destination.City != null ? destination.City.Name : string.Empty;
                            cityCode = destination.City != null && destination.City.Province != null ? destination.City.Province.Code : string.Empty;
                            locationCap = destination.Cap;
                        }
                        else
                        {
                            city = customer.City != null ? customer.City.Name : string.Empty;
                            cityCode = customer.City != null && customer.City.Province != null ? customer.City.Province.Code : string.Empty;
                            locationCap = customer.Cap;
                        }

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        var supplier = dbContext.Suppliers.Include(c => c.City).Include(c => c.City.Province).Where(x => x.Id == this.Entity.SupplierId).First();
                        // Same fallback for suppliers: a missing or zero PlantId leaves plant
                        // null, and the supplier's own location is used.
                        var plant = dbContext.Plants.Include(p => p.City).Include(p => p.City.Province).Where(x => x.Id == this.Entity.PlantId).FirstOrDefault();

                        if (plant != null)
                        {
                            city = plant.City != null ? plant.City.Name : string.Empty;
                            cityCode = plant.City != null && plant.City.Province != null ? plant.City.Province.Code : string.Empty;
                            locationCap = plant.Cap;
                        }
                        else
                        {
                            city = supplier.City != null ? supplier.City.Name : string.Empty;
                            cityCode = supplier.City != null && supplier.City.Province != null ? supplier.City.Province.Code : string.Empty;
                            locationCap = supplier.Cap;
                        }

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        // Only the City.Province path is included here. In Entity Framework 6 a
                        // nested path also loads City, so the City null checks below still see the
                        // data.
                        var deposit = dbContext.Deposits.Include(c => c.City.Province).Where(x => x.Id == this.Entity.HolderDepositId).First();
                        var destination = dbContext.Destinations.Include(d => d.City.Province).Where(x => x.Id == this.Entity.DestinationId).FirstOrDefault();
                        if (destination != null)
                        {
                            city = destination.City != null ? destination.City.Name : string.Empty;
                            cityCode = destination.City != null && destination.City.Province != null ? destination.City.Province.Code : string.Empty;
                            locationCap = destination.Cap;
                        }
                        else
                        {
                            city = deposit.City != null ? deposit.City.Name : string.Empty;
                            cityCode = deposit.City != null && deposit.City.Province != null ? deposit.City.Province.Code : string.Empty;
                            locationCap = deposit.Cap;
                        }

                        return locationCap + " " + city + " (" + cityCode + ")";
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// The state ids come from settings on every read, so comparisons follow the current
        /// configuration.
        /// </summary>
        public static int EditingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
        public static int PrintedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
        public static int SentForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:SentForAccounting");
        public static int WaitingForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting");
        public static int AccountedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted");
        public bool IsStateIdEditing
        {
            get
            {
                // A null StateId is read as 0, so this can be true for a document without a state
                // only if the configured Editing id is itself 0. The other IsStateId* getters
                // follow the same rule.
                return Entity.StateId.GetValueOrDefault() == EditingStateId;
            }
        }
        public bool IsStateIdPrinted
        {
            get
            {
                return Entity.StateId.GetValueOrDefault() == PrintedStateId;
            }
        }
        public bool IsStateIdSentForAccounting
        {
            get
            {
                return Entity.StateId.GetValueOrDefault() == SentForAccountingStateId;
            }
        }
        public bool IsStateIdWaitingForAccounting
        {
            get
            {
                return Entity.StateId.GetValueOrDefault() == WaitingForAccountingStateId;
            }
        }
        public bool IsStateIdAccounted
        {
            get
            {
                return Entity.StateId.GetValueOrDefault() == AccountedStateId;
            }
        }
        /// <summary>
        /// Each read queries again and returns a detached copy. It returns null when DepositId is
        /// zero or null, or when the deposit is soft-deleted. City and Province are loaded with it.
        /// </summary>
        public Deposit Deposit
        {
            get
            {
                if (this.Entity.DepositId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var deposit = dbContext.Deposits
                        .Include(d => d.City.Province)
                        .Where(x => x.Id == this.Entity.DepositId && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return deposit;
                }
            }
        }
        /// <summary>
        /// Same pattern as Deposit but keyed on HolderDepositId, and City is not included here.
        /// </summary>
        public Deposit HolderDeposit
        {
            get
            {
                if (this.Entity.HolderDepositId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var deposit = dbContext.Deposits
                        .Where(x => x.Id == this.Entity.HolderDepositId && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return deposit;
                }
            }
        }
        public Machine Machine
        {
            get
            {
                if (this.Entity.MachineId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var machine = dbContext.Machines
                        .Where(x => x.Id == this.Entity.MachineId && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return machine;
                }
            }
        }
        /// <summary>
        /// Customer and Supplier load City.Province with the record. Machine, HolderDeposit and
        /// State load only the record itself.
        /// </summary>
        public Customer Customer
        {
            get
            {
                if (this.Entity.CustomerId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customer = dbContext.Customers
                        .Include(c => c.City.Province)
                        .Where(x => x.Id == this.Entity.CustomerId && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return customer;
                }
            }
        }
        public Supplier Supplier
        {
            get
            {
                if (this.Entity.SupplierId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var supplier = dbContext.Suppliers
                        .Include(s => s.City.Province)
                        .Where(x => x.Id == this.Entity.SupplierId && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();

                    return supplier;
                }
            }
        }
        /// <summary>
        /// The state is a ComboBoxItem row. A soft-deleted item gives null even when StateId is
        /// set.
        /// </summary>
        public ComboBoxItem State
        {
            get
            {
                if (this.Entity.StateId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = dbContext.ComboBoxItems
                         .Where(x => x.Id == this.Entity.StateId && !x.IsDeleted)
                         .AsNoTracking()
                         .FirstOrDefault();

                    return comboBoxItem;
                }
            }
        }
        public int DepositId
        {
            get
            {
                return Entity.DepositId;
            }
            set
            {
                Entity.DepositId = value;
                // Raising Deposit as well as DepositId makes bound views read the Deposit getter
                // again, which queries the new id.
                NotifyPropertyChanged("Deposit");
                NotifyPropertyChanged("DepositId");
            }
        }
        public int? MachineId
        {
            get { return this.Entity.MachineId; }
            set
            {
                this.Entity.MachineId = value;
                // Same double notification as DepositId, so the Machine getter is read again for
                // the new id.
                NotifyPropertyChanged("Machine");
                NotifyPropertyChanged("MachineId");
            }
        }
        /// <summary>
        /// For subcontractor-production types, choosing a supplier with a deposit copies that
        /// deposit; clearing the supplier sets DepositId to 0. Changing to a supplier without a
        /// deposit keeps the previous deposit.
        /// </summary>
        public int? SupplierId
        {
            get { return this.Entity.SupplierId; }
            set
            {
                this.Entity.SupplierId = value;
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    //automatico controparte lavorazioni
                    if (!Entity.SupplierId.IsNullOrZero())
                    {
                        var supplier = db.Suppliers.First(x => x.Id == Entity.SupplierId);
                        // The treatment id is read from settings each time. Only the
                        // subcontractor-production treatment copies the supplier's deposit.
                        // Assigning through this.DepositId rather than Entity.DepositId also
                        // raises the Deposit notifications.
                        if (this.TransactionTypeModel.Entity.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction")
                            && !supplier.DepositId.IsNullOrZero())
                        {
                            this.DepositId = supplier.DepositId.GetValueOrDefault();
                        }
                    }
                    else
                    {
                        // This reset happens for every transaction type, not only the treatment
                        // checked above.
                        this.DepositId = 0;
                    }

                }
                NotifyPropertyChanged("Supplier");
                NotifyPropertyChanged("SupplierId");
            }
        }
        /// <summary>
        /// Backing store for TransactionTypeModel. It stays null until the first read and is reset
        /// by CleanUp.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel { get; set; }
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // The model is built once from TransactionTypeId. Changing TransactionTypeId on
                // the entity afterwards does not refresh it until CleanUp clears the cache.
                if (this._transactionTypeModel == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._transactionTypeModel = new DynaTransactionTypeModel(this.Entity.TransactionTypeId, dbContext);
                    }
                }
                return _transactionTypeModel;
            }
        }
        /// <summary>
        /// Asks the database rather than the cached row lists, so rows added in memory but not yet
        /// saved are not counted.
        /// </summary>
        public bool HasRows
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows
                            .Any(x => x.ProductTransactionId == this.Entity.Id && !x.IsDeleted);
                }
            }
        }
        /// <summary>
        /// A live lock on this record counts whoever holds it. Locks are matched on this model's
        /// table id together with the entity id.
        /// </summary>
        public bool IsDocumentLocked
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Locks.Any(x => x.TableId == this.Table.Id && x.TableRecordId == this.Entity.Id && !x.IsDeleted);
                }
            }
        }
        /// <summary>
        /// The productTransaction argument is ignored; this model's own entity and transaction type
        /// are always used.
        /// </summary>
        public CounterModel GetCounterModel(ProductTransaction productTransaction, CounterModel defaulCounterModel, ErpDatabaseContainer dbContext)
        {
            return GetCounterModel(this.Entity, this.TransactionTypeModel.Entity, defaulCounterModel, dbContext);
        }
        /// <summary>
        /// Counter lookup order: the transaction type's counter, then the deposit's counter, then
        /// the generic counter for the ProductTransactions table keyed by transaction type and
        /// series, and finally the default passed in. The first non-null result wins.
        /// </summary>
        public static CounterModel GetCounterModel(ProductTransaction productTransaction, TransactionType transactionType, CounterModel defaulCounterModel, ErpDatabaseContainer dbContext)
        {
            CounterModel counterModel = null;
            // With no session the user id is 0, so a restricted counter is skipped and the lookup
            // falls through to the next source.
            int userId = SessionHandler.CurrentSession?.UserId ?? 0;

            // The transaction-type step runs only when the document has a type id and a
            // TransactionType object was passed in. SetDocumentNumber can pass null, and then this
            // step is skipped.
            if (!productTransaction.TransactionTypeId.IsNullOrZero())
            {
                if (counterModel == null)
                {
                    if (transactionType != null)
                    {
                        if (transactionType.CounterId.HasValue)
                        {
                            // A CounterId that points at no counter leaves counterModel null, and
                            // the lookup moves on to the deposit.
                            var counter = dbContext.Counters.FirstOrDefault(x => x.Id == transactionType.CounterId);
                            if (counter != null)
                            {
                                // A counter with no user assignments is open to everyone; once any
                                // assignment exists, only assigned users may use it. The user
                                // lookup filters on IsDeleted, like the existence check.
                                if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && !x.IsDeleted))
                                {
                                    if (dbContext.UsersCounters.Where(x => x.CounterId == counter.Id && x.UserId == userId && !x.IsDeleted).FirstOrDefault() != null)
                                    {
                                        counterModel = new CounterModel(counter);
                                    }
                                }
                                else
                                {
                                    counterModel = new CounterModel(counter);
                                }
                            }
                        }
                    }
                }
            }
            // The deposit step runs only if the type produced no usable counter, whether none was
            // set or the user was not assigned to it.
            if (!productTransaction.DepositId.IsNullOrZero())
            {
                if (counterModel == null)
                {
                    // A DepositId with no matching deposit simply skips this step.
                    var deposit = dbContext.Deposits.FirstOrDefault(x => x.Id == productTransaction.DepositId);
                    if (deposit != null)
                    {
                        if (deposit.CounterId.HasValue)
                        {
                            var counter = dbContext.Counters.FirstOrDefault(x => x.Id == deposit.CounterId);
                            if (counter != null)
                            {
                                // Same assignment rule as for the type's counter: open to everyone
                                // when no live assignment exists, otherwise only to assigned
                                // users.
                                if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && !x.IsDeleted))
                                {
                                    if (dbContext.UsersCounters.Where(x => x.CounterId == counter.Id && x.UserId == userId && !x.IsDeleted).FirstOrDefault() != null)
                                    {
                                        counterModel = new CounterModel(counter);
                                    }
                                }
                                else
                                {
                                    counterModel = new CounterModel(counter);
                                }
                            }
                        }
                    }
                }
            }
            if (counterModel == null)
            {
                // Both lookups use First, so a missing ProductTransactions table entry or a
                // missing TransactionTypeId field entry throws. GetCounter receives the type id as
                // text, for example 7 becomes "7", together with the document's SeriesId.
                int tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                int tableFieldId = dbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).Select(x => x.Id).First();

                counterModel = GetCounter(tableId, tableFieldId, productTransaction.TransactionTypeId.ToString(), dbContext, productTransaction.SeriesId);
            }
            // defaulCounterModel may itself be null. In that case null is returned and
            // SetDocumentNumber leaves the placeholder number in place.
            if (counterModel == null)
            {
                counterModel = defaulCounterModel;
            }

            return counterModel;
        }
        /// <summary>
        /// Cached like the outbound rows: loaded once, detached, ordered by row number then id, and
        /// cleared only by CleanUp.
        /// </summary>
        public List<DynaTransformationProductTransactionRowModel> DynaTransformationProductTransactionRowModels
        {
            get
            {
                // This list loads fewer paths than the outbound list. Purchase order, delivery and
                // charge are not loaded on these row models.
                if (this._dynaTransformationProductTransactionRowModels == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._dynaTransformationProductTransactionRowModels =
                            new List<DynaTransformationProductTransactionRowModel>(dbContext.ProductTransactionRows
                            .Include($"{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}.{nameof(Order.Customer)}")
                            .Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}")
                            .Include(nameof(ProductTransactionRow.ProductCategory))
                            .Include(nameof(ProductTransactionRow.MainMeasureUnit))
                            .Include(nameof(ProductTransactionRow.AlternativeMeasureUnit))
                            .Include(nameof(ProductTransactionRow.InvoiceMeasureUnit))
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include(nameof(ProductTransactionRow.Certification))
                            .Where(x => x.ProductTransactionId == this.Entity.Id && !x.IsDeleted)
                            .OrderBy(x => x.RowNumber)
                            .ThenBy(x => x.Id)
                            .AsNoTracking()
                            .ToList()
                            .Select(x => new DynaTransformationProductTransactionRowModel(x)));
                    }
                }
                return this._dynaTransformationProductTransactionRowModels;
            }
        }
        public List<DynaTransformationProductTransactionRowModel> DynaTransformationProductTransactionRowModelsToValidate
        {
            get
            {
                // Created empty on first read so callers can add to it without a null check. The
                // setter replaces the whole list and notifies bindings.
                if (this._dynaTransformationProductTransactionRowModelsToValidate == null)
                {
                    this._dynaTransformationProductTransactionRowModelsToValidate = new List<DynaTransformationProductTransactionRowModel>();
                }
                return _dynaTransformationProductTransactionRowModelsToValidate;
            }
            set
            {
                this._dynaTransformationProductTransactionRowModelsToValidate = value;
                NotifyPropertyChanged("DynaTransformationProductTransactionRowModelsToValidate");
            }
        }

        public DynaTransformationProductTransactionModel() : base() { }
        /// <summary>
        /// The id constructors let the base model load the entity. The overload with includes lets
        /// the caller choose its eager-load paths.
        /// </summary>
        public DynaTransformationProductTransactionModel(int transfromationProductTransactionId, ErpDatabaseContainer dbContext) : base(transfromationProductTransactionId, dbContext) { }
        public DynaTransformationProductTransactionModel(int transfromationProductTransactionId, ErpDatabaseContainer dbContext, List<string> includes) : base(transfromationProductTransactionId, dbContext, includes) { }
        /// <summary>
        /// A new entity gets the numbering placeholder, the current user, the Editing state and
        /// today's date. If no deposit is set, the employee's deposit for the selected database is
        /// used when one exists.
        /// </summary>
        public DynaTransformationProductTransactionModel(ProductTransaction entity) : base(entity)
        {
            // Only new entities receive these defaults. An entity read from the database keeps its
            // own number, user, state and date.
            if (Entity != null && this.Entity.IsNew)
            {
                this.Entity.DocumentNumber = "#######";
                this.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                this.Entity.StateId = EditingStateId;
                this.Entity.DocumentDate = DateTime.Now.Date;
                // A deposit already set on the new entity is kept.
                if (this.Entity.DepositId.IsNullOrZero())
                {
                    var authenticationEntity = SessionHandler.GetAuthenticationEntity();
                    string currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

                    // Assumes the logged-in entity is an Employee; any other type makes the cast
                    // null and this throws.
                    var depoistId = (new AuthenticationEntityModel(authenticationEntity).PersonalInformationsEntity as ERP.Database.Authentication.Employee).EmployeeDeposits
                                       .Where(x => DatabaseContextManager.BuildConnectionString(x.Database) == currentDb)
                                       .Select(y => y.TableRecordId)
                                       .FirstOrDefault();

                    // The deposit chosen is the first employee deposit whose database builds to
                    // the currently selected connection string. FirstOrDefault gives 0 when none
                    // matches, and 0 leaves DepositId unchanged.
                    if (depoistId != 0)
                        this.Entity.DepositId = depoistId;
                }
            }
        }
        /// <summary>
        /// Takes the maximum UpdatedAt across the header, pallet movements, rows and row pallets
        /// and saves it on the header; the navigation collections must be loaded or the dates from
        /// them are lost.
        /// </summary>
        public override void SetFatherUpdatedAt(ErpDatabaseContainer dbContext)
        {
            List<DateTime> dates = new List<DateTime>();

            dates.Add(Entity.UpdatedAt);
            dates.AddRange(Entity.PalletMovements.Select(x => x.UpdatedAt));
            dates.AddRange(Entity.ProductTransactionRows.Select(x => x.UpdatedAt));
            dates.AddRange(Entity.ProductTransactionRows.SelectMany(x => x.ProductTransactionRowPallets).Select(x => x.UpdatedAt));

            // Example: header at 10:00, a row at 10:05 and a row pallet at 10:07 set the header to
            // 10:07. The header's own value is always in the list, so Max never sees an empty
            // sequence.
            Entity.UpdatedAt = dates.Max();
            // This saves on the caller's context, so the entity and its collections must be
            // tracked by it for the new value to be written.
            dbContext.SaveChanges();
        }
        /// <summary>
        /// A null result means either a SaveChanges returned -1 or numbering failed. Anything
        /// already written by the first SaveChanges stays in the database when a later step returns
        /// null.
        /// </summary>
        public override ProductTransaction Save(ErpDatabaseContainer dbContext)
        {
            // A document still in Editing is promoted to Printed on every save.
            if (IsStateIdEditing)
            {
                this.Entity.StateId = PrintedStateId;
                // Raising State makes bound views query the State getter again for the new id.
                this.NotifyPropertyChanged("State");
            }

            // A model built from a new entity is not attached yet; adding it here is what makes
            // SaveChanges insert rather than ignore it.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactions.Add(this.Entity);
            }

            // For Zaldaren, Editing, Printed or no state all become WaitingForAccounting, and
            // because Editing was already turned into Printed above, a normal save always lands
            // here.
            if (CustomizedCode.IsZaldaren())
            {
                if (IsStateIdEditing || IsStateIdPrinted || !this.Entity.StateId.HasValue)
                {
                    this.Entity.StateId = WaitingForAccountingStateId;
                }
            }

            // This first save gives a new entity its Id before numbering; the number itself is
            // written by the second save below.
            var result = dbContext.SaveChanges();

            // A result of -1 stops the save before any document number is consumed.
            if (result == -1)
            {
                return null;
            }

            // Numbering runs after the state changes above and a successful call resets the state
            // to Printed, so for Zaldaren WaitingForAccounting is set again afterwards.
            if (!SetDocumentNumber(this.Entity, this.TransactionTypeModel.Entity))
            {
                return null;
            }

            if (CustomizedCode.IsZaldaren() && IsStateIdPrinted)
            {
                this.Entity.StateId = WaitingForAccountingStateId;
            }

            result = dbContext.SaveChanges();
            if (result == -1)
            {
                return null;
            }

            // Runs only after both saves so the header's UpdatedAt can take the latest timestamp
            // of its rows, pallets and pallet movements.
            this.SetFatherUpdatedAt(dbContext);

            // Pallet movement rows and deleted rows are skipped; only real transformation rows are
            // synced.
            foreach (var productTransactionRow in Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement))
            {
                // Each row is synced on the same context after the header has its number and final
                // state.
                TransformationProductTransactionInterfacesHelper.SyncTransformationProductTransaction(dbContext, productTransactionRow);
            }

            // The entity returned is the one held by this model, which is now tracked by the
            // caller's context.
            return this.Entity;
        }

        /// <summary>
        /// Delegates to the id overload with this model's entity id and the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// Soft-deletes the document and every live row, undoing side effects row by row before one
        /// final save. The dbContext default of null cannot be used, since it is dereferenced
        /// immediately.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // First throws if the id does not exist. The header is not filtered by IsDeleted,
            // while its rows are filtered in the loop below.
            var productTransaction = dbContext.ProductTransactions
                .Include(dg => dg.TransactionType)
                .Include(dg => dg.Deposit)
                .Include(dg => dg.ProductTransactionRows)
                .Include(dg => dg.PalletMovements)
                .Include(dg => dg.ProductTransactionRows.Select(m => m.ProductTransactionRowPallets))
                .Include(dg => dg.ProductTransactionRows.Select(m => m.ProductTransactionRowPallets.Select(p => p.Pallet)))
                .Include(dg => dg.ProductTransactionRows.Select(m => m.Delivery))
                .Where(x => x.Id == id)
                .First();

            var transactionType = new DynaTransactionTypeModel(productTransaction.TransactionType);

            // Only live rows are undone. Rows already deleted keep their current links, pallets
            // and reservations.
            foreach (var productTransactionRow in productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                // IsModeLoad is read with .Value, so a row model that yields null for it throws
                // here.
                if (new DynaTransformationProductTransactionRowModel(productTransactionRow).IsModeLoad.Value)
                {
                    // Load rows created their pallets, so the pallets themselves are soft-deleted
                    // along with the row links.
                    LoadRowDelete(productTransactionRow, dbContext);
                }
                else
                {
                    // Unload rows take stock from existing pallets, so each pallet is handed back
                    // through RowPalletUnload instead of being deleted.
                    UnloadRowDelete(productTransactionRow, dbContext);
                    // UnloadRowDelete already reopens the first matching closed reservation row;
                    // this repeats the check after it, so a second matching closed reservation
                    // row, if there is one, is reopened too.
                    if (dbContext.ReservationRows.Any(x => x.ProductionOrderRowId == productTransactionRow.ProductionOrderRowId && x.ProductId == productTransactionRow.ProductId && x.IsClosed == true && x.IsDeleted == false))
                    {
                        dbContext.ReservationRows
                            .Where(x => x.ProductionOrderRowId == productTransactionRow.ProductionOrderRowId && x.ProductId == productTransactionRow.ProductId && x.IsClosed == true && x.IsDeleted == false)
                            .First().IsClosed = false;
                    }
                }

                if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    // First throws if the production order row no longer exists. Its
                    // ProductTransactionRows are included so the sibling check below runs in
                    // memory.
                    var productionOrderRow = dbContext.ProductionOrderRows.Include(x => x.ProductTransactionRows).Where(x => x.Id == productTransactionRow.ProductionOrderRowId).First();
                    // The production order row is reopened only if it is for the same product and
                    // no other live closed transaction row of that product still points to it.
                    if (productionOrderRow.ProductId == productTransactionRow.ProductId && productionOrderRow.IsClosed == true && !productionOrderRow.ProductTransactionRows.Any(x => x.ProductId == productTransactionRow.ProductId && x.Id != productTransactionRow.Id && x.IsClosed == true && !x.IsDeleted))
                        productionOrderRow.IsClosed = false;
                }

                if (!productTransactionRow.PurchaseRequestId.IsNullOrZero())
                {
                    // First throws if the purchase request id has no record.
                    var purchaseRequest = dbContext.PurchaseRequests.Where(x => x.Id == productTransactionRow.PurchaseRequestId).First();
                    // A linked purchase request is set back to RequestMade, and only when it is
                    // not already in that state.
                    if (purchaseRequest.StatusId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"))
                        PurchaseRequestModel.SetPurchaseRequestState(dbContext, productTransactionRow.PurchaseRequestId.Value, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"));
                }

                // Waste quantities recorded against this row are soft-deleted together with it.
                foreach (var wasteQuantity in dbContext.WasteQuantities.Where(x => !x.IsDeleted && x.ProductTransactionRowId == productTransactionRow.Id))
                {
                    wasteQuantity.IsDeleted = true;
                }

                // Only links of these three types that point at the deleted row are soft-deleted;
                // other link types are left as they are.
                List<LinkType> linkTypes = new List<LinkType>
                {
                    LinkType.NoteDeliveryReservedLoad,
                    LinkType.LoadAndDiscarchargeForDeletion,
                    LinkType.DischargeAndLoad
                };
                // Contains over the local linkTypes list becomes an IN filter in the query. Links
                // pointing at other rows, or of other types, are left unchanged.
                foreach (var productTransactionRowLink in dbContext.ProductTransactionRowLinks.Where(x => !x.IsDeleted && x.LinkedProductTransactionRowId == productTransactionRow.Id && linkTypes.Contains(x.LinkType)))
                {
                    productTransactionRowLink.IsDeleted = true;
                }

                // The row is flagged only after its pallets, reservations, production order,
                // purchase request, waste and links have been handled.
                productTransactionRow.IsDeleted = true;
            }

            productTransaction.IsDeleted = true;

            // Nothing is saved until every row has been processed, so an exception part way
            // through leaves the database unchanged.
            var result = dbContext.SaveChanges();

            if (result == -1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Soft-deletes each live row pallet together with its pallet; Pallet must be loaded or
        /// this throws.
        /// </summary>
        public void LoadRowDelete(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            // ToList copies the live row pallets before their flags change. The changes are saved
            // through whatever context already tracks these entities.
            foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).ToList())
            {
                productTransactionRowPallet.Pallet.IsDeleted = true;
                productTransactionRowPallet.IsDeleted = true;
            }
        }
        /// <summary>
        /// The list is materialised first so RowPalletUnload can change pallet state while the loop
        /// runs.
        /// </summary>
        public void UnloadRowDelete(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => new DynaTransformationProductTransactionRowPalletModel(x)).ToList())
            {
                productTransactionRowPallet.RowPalletUnload(dbContext, productTransactionRow);
            }
            // Only the first matching closed reservation row is reopened here, matched on the
            // row's production order row and product.
            if (dbContext.ReservationRows.Any(x => x.ProductionOrderRowId == productTransactionRow.ProductionOrderRowId && x.ProductId == productTransactionRow.ProductId && x.IsClosed == true && x.IsDeleted == false))
            {
                dbContext.ReservationRows
                    .Where(x => x.ProductionOrderRowId == productTransactionRow.ProductionOrderRowId && x.ProductId == productTransactionRow.ProductId && x.IsClosed == true && x.IsDeleted == false)
                    .First().IsClosed = false;
            }
        }
        /// <summary>
        /// The linked-rows rule applies only to Dallavik; every other installation returns false.
        /// </summary>
        public bool HasLinkedRows()
        {
            if (CustomizedCode.IsDallavik())
            {
                // Reads the in-memory rows, so ProductTransactionRows must already be loaded on
                // the entity.
                return this.Entity.ProductTransactionRows.Any(x => !x.IsDeleted && x.LinkedProductTransactionRowId.HasValue);
            }
            return false;
        }
        public bool SetDocumentNumber()
        {
            // The null-conditional passes null when the type model has no entity, and
            // GetCounterModel then skips the transaction-type counter step.
            return SetDocumentNumber(this.Entity, this.TransactionTypeModel?.Entity);
        }
        /// <summary>
        /// The placeholder "#######" marks a document without a number; any other value is treated
        /// as already numbered and returns true without touching the counter, so calling this twice
        /// never consumes two numbers.
        /// </summary>
        public static bool SetDocumentNumber(ProductTransaction entity, TransactionType transactionType)
        {
            if (entity.DocumentNumber != "#######")
            {
                return true;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                string productTransactionEntityName = "ProductTransaction";
                // The generic ProductTransaction-table counter for the current user, found here,
                // becomes the last fallback handed to GetCounterModel.
                int tableId = dbContext.Tables.Where(x => x.EntityName == productTransactionEntityName).Select(x => x.Id).First();
                CounterModel counterModel = ViewModels.CountersViewModel.GetCounter(tableId, SessionHandler.GetUser(), dbContext);

                CounterModel documentNumberCounterModel = GetCounterModel(entity, transactionType, counterModel, dbContext);


                // Without any counter, DocumentNumber stays "#######", and the save count below
                // still decides the return value.
                if (documentNumberCounterModel != null)
                {
                    // The next code is written as the document number, and the counter id from the
                    // out value is stored beside it.
                    entity.DocumentNumber = documentNumberCounterModel.GetNextAvailableCodeAndId(out int documentNumberCounterId);
                    entity.DocumentNumberCounterId = documentNumberCounterId;
                }
                // Success is judged by exactly one saved change on this method's own new context;
                // the entity passed in is not attached to it, so any other result count returns
                // false and Save then returns null.
                int result = dbContext.SaveChanges();
                if (result == 1)
                {
                    // The state moves to Printed in memory only; it reaches the database through
                    // the caller's next SaveChanges, which is why Save saves again right after
                    // this call.
                    entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only notes inherited from the machine are gathered; without a machine the list is empty.
        /// </summary>
        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            List<int> noteUsageIds;

            List<Note> inheritedNotes = new List<Note>();

            if (!Entity.MachineId.IsNullOrZero())
            {
                // Rules are matched by their usage's EntityName "Machine". A note qualifies when
                // its UsageId is one of those usages, it is live, and its TableRecordId equals
                // MachineId.
                noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Machine").Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == this.Entity.MachineId)).ToList();
            }

            return inheritedNotes;
        }
        /// <summary>
        /// Runs in its own context and returns a materialised, untracked list, so the result stays
        /// usable after the context is disposed. Each include string is applied in the order given.
        /// </summary>
        public override IEnumerable<ProductTransaction> GetEntities(System.Linq.Expressions.Expression<Func<ProductTransaction, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var search = dbContext.ProductTransactions.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        search = search.Include(include);
                    }
                }
                return search.Where(predicate).AsNoTracking().ToList().AsEnumerable<ProductTransaction>();
            }
        }
        public override ProductTransaction GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var search = dbContext.ProductTransactions.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        search = search.Include(include);
                    }
                }
                // Returns null when no record has the id. Soft-deleted records are not filtered
                // out here.
                return search.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls. base.Validate does
            // the actual checking.
            if (this.Validator == null)
            {
                this.Validator = new DynaTransformationProductTransactionValidator();
            }
            return base.Validate();
        }
        /// <summary>
        /// Disposes and drops the cached transaction type and row models, so the next read loads
        /// them fresh.
        /// </summary>
        public override void CleanUp()
        {
            // The base cleanup runs first. Each cached list is then disposed item by item before
            // the field is dropped, so the next read builds new models.
            base.CleanUp();
            if (_transactionTypeModel != null)
            {
                // Reading through the property returns the cached instance here, because the field
                // was just checked to be non-null.
                this.TransactionTypeModel.Dispose();
                this._transactionTypeModel = null;
            }
            if (_dynaOutboundProductTransactionRowModels != null)
            {
                foreach (var dynaOutboundProductTransactionRowModel in _dynaOutboundProductTransactionRowModels)
                    dynaOutboundProductTransactionRowModel.Dispose();
                _dynaOutboundProductTransactionRowModels = null;
            }

            if (_dynaTransformationProductTransactionRowModels != null)
            {
                foreach (var dynaTransformationProductTransactionRowModel in _dynaTransformationProductTransactionRowModels)
                    dynaTransformationProductTransactionRowModel.Dispose();
                _dynaTransformationProductTransactionRowModels = null;
            }
        }
    }
}
