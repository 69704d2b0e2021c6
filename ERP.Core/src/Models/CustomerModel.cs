/*
 * Wraps a Customer entity for the user interface and the data layer: property setters write to
 * Entity and raise change notifications, and every limit or risk setter fans out to the derived
 * risk figures. Many getters open their own ErpDatabaseContainer on the selected connection string
 * and query on each read, while Table and InvoicePeriod keep the first value they find. The
 * Customer constructor fills defaults for a new entity; Save then assigns codes from counters,
 * attaches the entity, writes and syncs it; Delete removes dependent rows by hand before the
 * customer row. TotalCreditLimit, TotalRisk, Risk, RiskPercentage and RiskWarningPriority build on
 * one another.
 */
using ERP.Database;
using ERP.Core.Components;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using ERP.Core.Helpers;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model over Customer whose members read and write the wrapped Entity; database-backed getters
    /// use their own short-lived contexts, so their results are detached from any context the
    /// caller holds.
    /// </summary>
    public class CustomerModel : BaseModel<Customer, IGenericTable<ITableField>>
    {
        public bool IsFromDynaSync;

        public List<int> DrProductionOrderRowIds { get; set; } // il significato è: ordini di vendita da cui ero arrivato ai clienti visualizzati

        #region Notes

        /// <summary>
        /// Queries on each read and returns notes for this record whose usage shows them in at
        /// least one of seven places.
        /// </summary>
        public List<Note> DrNotes
        {
            get
            {
                // The context is disposed before the list is returned, so anything the caller
                // reads afterwards must already be loaded.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The usage predicate is an OR of the seven Show flags; a note matches if any
                    // one flag is set.
                    var conditionUsage = PredicateBuilder.New<Note>();
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInConversionScheduling);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInConversionTerminal);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInCorrugatorScheduling);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInCorrugatorTerminal);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowOnPalletLabel);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInMaterialPreparation);
                    conditionUsage = conditionUsage.Or(x => x.NoteUsage.ShowInShippingScheduling);

                    // Matches notes bound to this model's EntityName and to this customer's Id,
                    // excluding soft-deleted notes.
                    var conditionAll = PredicateBuilder.New<Note>();
                    conditionAll = conditionAll.Or(x => x.NoteUsage.EntityName == EntityName && x.TableRecordId == Entity.Id && !x.IsDeleted);

                    // The two predicates are joined with And, and NoteUsage is included so it is
                    // already loaded when the context is gone.
                    var query = dbContext.Notes.Include("NoteUsage").Where(conditionAll.And(conditionUsage));

                    return query.ToList();
                }
            }
        }

        #endregion

        #region Addresses

        /// <summary>
        /// Returns the customer's non-deleted destinations, loaded untracked with the full chain
        /// from transport area and city up to country. When DrProductionOrderRowIds has entries, it
        /// also appends in-memory destinations built from the deposits and plants that those order
        /// rows' deliveries point to.
        /// </summary>
        public List<CustomerDestination> CustomerDestinations
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // AsNoTracking means edits to these objects are not seen by this context; the
                    // nested Includes are needed because the context is disposed before the list
                    // is used.
                    var query = dbContext.CustomersDestinations
                        .Where(x => x.CustomerId == Entity.Id && !x.IsDeleted)
                        .Include(x => x.Destination)
                        .Include(x => x.Destination.TransportArea)
                        .Include(x => x.Destination.City)
                        .Include(x => x.Destination.City.Province)
                        .Include(x => x.Destination.City.Province.Region)
                        .Include(x => x.Destination.City.Province.Region.Country)
                        .AsNoTracking()
                        .ToList();

                    // se arrivo da una destinazione visualizzo tutto il cliente ma lo stabilimento mi evidenzia dove arrivo normalmente con gli ordini
                    if (DrProductionOrderRowIds != null && DrProductionOrderRowIds.Any())
                    {
                        // Contains on the id list becomes an IN filter over the order rows;
                        // deliveries without a ProductionOrderRowId or that are soft-deleted are
                        // dropped.
                        var deliveries = dbContext.Deliveries.Where(x =>
                            x.ProductionOrderRowId != null && DrProductionOrderRowIds.Contains(x.ProductionOrderRowId.Value) &&
                            !x.IsDeleted)
                            .ToList();

                        // Distinct ids keep each deposit once. Example: deliveries with DepositId
                        // 3, 3, 5 and null give [3, 5], so at most two deposit entries are added.
                        var depositsId = deliveries
                            .Where(x => x.DepositId.HasValue)
                            .Select(x => x.DepositId.Value)
                            .Distinct()
                            .ToList();
                        // Plants are collected the same way, independently of deposits, so one
                        // delivery can add both a deposit entry and a plant entry.
                        var plantsId = deliveries
                            .Where(x => x.PlantId.HasValue)
                            .Select(x => x.PlantId.Value)
                            .Distinct()
                            .ToList();

                        foreach (var depositId in depositsId)
                        {
                            // One query per id; an id with no matching row adds nothing. City is
                            // loaded through Country so the synthetic destination carries a
                            // complete address.
                            var deposit = dbContext.Deposits.Where(x => x.Id == depositId).Include("City.Province.Region.Country").FirstOrDefault();
                            if (deposit != null)
                            {
                                // This CustomerDestination and its Destination are never attached
                                // or saved; a deposit has no separate external code or second
                                // name, so Code fills both code fields and Description becomes
                                // Name1.
                                var customerDestination = new CustomerDestination
                                {
                                    Destination = new Destination
                                    {
                                        Code = deposit.Code,
                                        ExternalCode = deposit.Code,
                                        Name1 = deposit.Description,
                                        Address = deposit.Address,
                                        Distance = deposit.Distance,
                                        Cap = deposit.Cap,
                                        City = deposit.City
                                    }
                                };
                                query.Add(customerDestination);
                            }
                        }
                        foreach (var plantId in plantsId)
                        {
                            var plant = dbContext.Plants.Where(x => x.Id == plantId).Include("City.Province.Region.Country").FirstOrDefault();
                            if (plant != null)
                            {
                                // Plants carry their own ExternalCode and three name lines, which
                                // are copied as they are.
                                var customerDestination = new CustomerDestination
                                {
                                    Destination = new Destination
                                    {
                                        Code = plant.Code,
                                        ExternalCode = plant.ExternalCode,
                                        Name1 = plant.Name1,
                                        Name2 = plant.Name2,
                                        Name3 = plant.Name3,
                                        Address = plant.Address,
                                        Distance = plant.Distance,
                                        Cap = plant.Cap,
                                        City = plant.City
                                    }
                                };
                                query.Add(customerDestination);
                            }
                        }

                    }

                    // The returned list holds the stored destinations first, then any deposit
                    // entries, then any plant entries.
                    return query;
                }
            }
        }

        public List<CustomerDestinationModel> CustomerDestinationModels
        {
            // Each read runs the CustomerDestinations queries again and wraps every result in a
            // new CustomerDestinationModel.
            get => this.CustomerDestinations.Select(x => new CustomerDestinationModel(x)).ToList();
        }

        #endregion

        /// <summary>
        /// Returns the additional field stored under the key DeclaraciónJurada, or an empty string
        /// when the customer has no such key.
        /// </summary>
        public string DalnevanAdditionalComment
        {
            get
            {
                if (this.BaseAdditionalFields.ContainsKey("DeclaraciónJurada"))
                {
                    return BaseAdditionalFields["DeclaraciónJurada"];
                }

                return string.Empty;
            }
        }

        #region OrderAdmissionId

        /// <summary>
        /// These ids are read from AppSettings on every access; they are compared with
        /// Entity.OrderAdmissionId by the properties below.
        /// </summary>
        public static int NoRulesOrderAdmissionId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:NoRules");

        public static int SameOrderOrderAdmissionId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameOrder");

        public static int SameCustomerReferenceOrderAdmissionId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:SameCustomerReference");

        /// <summary>
        /// A customer with no OrderAdmissionId counts as having no rules; the other two checks are
        /// false for a null id, because comparing a null int? with an int is false.
        /// </summary>
        public bool IsOrderAdmissionIdNoRules => Entity.OrderAdmissionId.HasValue ? Entity.OrderAdmissionId == NoRulesOrderAdmissionId : true;

        public bool IsOrderAdmissionIdSameOrder => Entity.OrderAdmissionId == SameOrderOrderAdmissionId;

        public bool IsOrderAdmissionIdSameCustomerReference => Entity.OrderAdmissionId == SameCustomerReferenceOrderAdmissionId;

        #endregion

        #region BlockId

        /// <summary>
        /// Block ids come from AppSettings on every access, so callers compare Entity.BlockId with
        /// them rather than with fixed numbers.
        /// </summary>
        public static int BlockedId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerBlocks:Blocked");

        public static int ProductionOrdersBlockId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerBlocks:ProductionOrdersBlock");

        public static int ShippingsBlockId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerBlocks:ShippingsBlock");

        public static int OrdersBlockId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerBlocks:OrdersBlock");

        #endregion

        public bool IsCustomerStatusEnabled => AppSettings.GetValue<bool>("Customers.IsCustomerStatusManagementEnabled");

        public bool IsTrayAssembly => ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly;

        /// <summary>
        /// True only when the UI culture's two-letter language code is "es"; ToLower makes the
        /// comparison case-insensitive.
        /// </summary>
        public bool IsSpainTabVisible
        {
            get
            {
                if (CultureManager.UICulture.TwoLetterISOLanguageName.ToLower() == "es")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads the table row whose EntityName is "Customer" on first read and caches it in _table
        /// for the life of this model; First throws if no such row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so the cached table does not try to load navigation
                        // properties after the context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "Customer").First();
                    }
                }

                return _table;
            }
        }

        private IGenericTable<ITableField> _table;

        private string _invoicePeriod;
        /// <summary>
        /// Resolves Entity.InvoicePeriodId to the ComboBoxItem name. A found name is cached and not
        /// refreshed if InvoicePeriodId later changes; a null result is not cached, so the lookup
        /// runs again on the next read. A context is opened on every read, even when the value is
        /// already cached.
        /// </summary>
        public string InvoicePeriod
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    if (this._invoicePeriod == null)
                    {
                        this._invoicePeriod = dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.InvoicePeriodId).Select(x => x.Name).FirstOrDefault();
                    }
                    return this._invoicePeriod;
                }
            }
        }

        /// <summary>
        /// Looks up the pallet service item and returns its localized text through its resource
        /// key; a null PalletServiceId is passed as 0, and a missing item yields an empty string.
        /// </summary>
        public string PalletServiceDescription
        {
            get
            {
                using (var comboBoxItemModel = new ComboBoxItemModel())
                {
                    var palletServiceEntry = comboBoxItemModel.GetEntity(Entity.PalletServiceId ?? 0, null);
                    return palletServiceEntry != null ? App.Resources.GetByKey(palletServiceEntry.NameResourceKey) : string.Empty;
                }
            }
        }

        /// <summary>
        /// Formats the non-deleted transport area as "Code - Description", for example "N1 -
        /// North"; an empty string when none matches.
        /// </summary>
        public string TransportAreaString
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var transportArea = dbContext.TransportAreas.Where(x => !x.IsDeleted && x.Id == Entity.TransportAreaId).FirstOrDefault();
                    return transportArea != null ? transportArea.Code + " - " + transportArea.Description : string.Empty;
                }
            }
        }

        public bool IsF1
        {
            get => App.IsF1;
        }

        /// <summary>
        /// Other non-deleted customers with the same VatNumber; this customer is left out by Id.
        /// Queries on each read.
        /// </summary>
        public List<Customer> SameVatNumberCustomers
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Customers.Where(x => !x.IsDeleted && x.VatNumber == Entity.VatNumber && x.Id != Entity.Id).ToList();
                }
            }
        }

        public bool IsVatNumberUnique
        {
            get
            {
                // An empty VAT number counts as unique and skips the query; otherwise any other
                // customer with the same number makes it false.
                return string.IsNullOrEmpty(this.VatNumber) || !this.SameVatNumberCustomers.Any();
            }
        }

        public string VatNumber
        {
            get
            {
                return Entity.VatNumber;
            }
            set
            {
                Entity.VatNumber = value;
                // IsVatNumberUnique is raised too, so a bound check re-runs after each edit of the
                // VAT number.
                NotifyPropertyChanged("VatNumber");
                NotifyPropertyChanged("IsVatNumberUnique");
            }
        }

        /// <summary>
        /// This and every limit or risk setter below write straight to Entity, raise their own
        /// name, then call _notifyRiskChanged so the totals and indicators derived from them
        /// refresh.
        /// </summary>
        public decimal? CreditLimit
        {
            get
            {
                return Entity.CreditLimit;
            }
            set
            {
                Entity.CreditLimit = value;
                NotifyPropertyChanged("CreditLimit");
                _notifyRiskChanged();
            }
        }

        public decimal? BankCreditLimit
        {
            get
            {
                return Entity.BankCreditLimit;
            }
            set
            {
                Entity.BankCreditLimit = value;
                NotifyPropertyChanged("BankCreditLimit");
                _notifyRiskChanged();
            }
        }

        public decimal? PendingOrdersRisk
        {
            get
            {
                return Entity.PendingOrdersRisk;
            }
            set
            {
                Entity.PendingOrdersRisk = value;
                NotifyPropertyChanged("PendingOrdersRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? StockRisk
        {
            get
            {
                return Entity.StockRisk;
            }
            set
            {
                Entity.StockRisk = value;
                NotifyPropertyChanged("StockRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? ShippedRisk
        {
            get
            {
                return Entity.ShippedRisk;
            }
            set
            {
                Entity.ShippedRisk = value;
                NotifyPropertyChanged("ShippedRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? ExpiredAccountingRisk
        {
            get
            {
                return Entity.ExpiredAccountingRisk;
            }
            set
            {
                Entity.ExpiredAccountingRisk = value;
                NotifyPropertyChanged("ExpiredAccountingRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? AccountingRisk
        {
            get
            {
                return Entity.AccountingRisk;
            }
            set
            {
                Entity.AccountingRisk = value;
                NotifyPropertyChanged("AccountingRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? AdvanceAccountingRisk
        {
            get
            {
                return Entity.AdvanceAccountingRisk;
            }
            set
            {
                Entity.AdvanceAccountingRisk = value;
                NotifyPropertyChanged("AdvanceAccountingRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? CashRisk
        {
            get
            {
                return Entity.CashRisk;
            }
            set
            {
                Entity.CashRisk = value;
                NotifyPropertyChanged("CashRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? ExpensesRisk
        {
            get
            {
                return Entity.ExpensesRisk;
            }
            set
            {
                Entity.ExpensesRisk = value;
                NotifyPropertyChanged("ExpensesRisk");
                _notifyRiskChanged();
            }
        }

        public decimal? UnpaidBillsRisk
        {
            get
            {
                return Entity.UnpaidBillsRisk;
            }
            set
            {
                Entity.UnpaidBillsRisk = value;
                NotifyPropertyChanged("UnpaidBillsRisk");
                _notifyRiskChanged();
            }
        }

        /// <summary>
        /// Raises the six derived risk properties by name; each string must match its property name
        /// exactly, and a new property derived from limits or risks needs its name added here to
        /// refresh.
        /// </summary>
        private void _notifyRiskChanged()
        {
            NotifyPropertyChanged("TotalCreditLimit");
            NotifyPropertyChanged("TotalRisk");
            NotifyPropertyChanged("Risk");
            NotifyPropertyChanged("RiskPercentage");
            NotifyPropertyChanged("ShouldCheckRiskInfos");
            NotifyPropertyChanged("RiskWarningPriority");
        }

        /// <summary>
        /// A null flag reads as false. Turning wrapping off also clears WrappingTypeId; turning it
        /// on keeps any type already set. No notification is raised for WrappingTypeId.
        /// </summary>
        public bool IsPalletWrapped
        {
            get => Entity.IsPalletWrapped.GetValueOrDefault();
            set
            {
                Entity.IsPalletWrapped = value;
                if (!value)
                    Entity.WrappingTypeId = null;
                NotifyPropertyChanged("IsPalletWrapped");
                return;
            }
        }

        /// <summary>
        /// Same rule as wrapping: clearing the flag clears StrappingTypeId, setting it keeps the
        /// current type.
        /// </summary>
        public bool IsPalletStrapped
        {
            get => Entity.IsPalletStrapped.GetValueOrDefault();
            set
            {
                Entity.IsPalletStrapped = value;
                if (!value)
                    Entity.StrappingTypeId = null;
                NotifyPropertyChanged("IsPalletStrapped");
                return;
            }
        }

        /// <summary>
        /// Null or zero agent gives 0; otherwise the adjustment lookup gets the agent, this
        /// customer's Id and the first customer series' SeriesId, which is null when there is none.
        /// </summary>
        public decimal SalesAgentCommission
        {
            get
            {
                if (!Entity.SalesAgentId.IsNullOrZero())
                    return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(Entity.SalesAgentId.Value, null, Entity.Id, null, Entity.CustomerSeries?.FirstOrDefault()?.SeriesId, null);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Changing the agent also raises SalesAgentCommission so the shown commission is
        /// recomputed for the new agent.
        /// </summary>
        public int? SalesAgentId
        {
            get => Entity.SalesAgentId;
            set
            {
                Entity.SalesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
                NotifyPropertyChanged("SalesAgentCommission");
            }
        }

        /// <summary>
        /// Same lookup as SalesAgentCommission, done for the second agent.
        /// </summary>
        public decimal SalesAgent2Commission
        {
            get
            {
                if (!Entity.SalesAgent2Id.IsNullOrZero())
                    return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(Entity.SalesAgent2Id.Value, null, Entity.Id, null, Entity.CustomerSeries?.FirstOrDefault()?.SeriesId, null);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Raises SalesAgent2Commission so the second agent's commission refreshes with the id.
        /// </summary>
        public int? SalesAgent2Id
        {
            get => Entity.SalesAgent2Id;
            set
            {
                Entity.SalesAgent2Id = value;
                NotifyPropertyChanged("SalesAgent2Id");
                NotifyPropertyChanged("SalesAgent2Commission");
            }
        }

        #region Gestione del rischio

        /// <summary>
        /// Sum of both limits with null read as 0; example 1000 and null give 1000. The setter is
        /// empty so a two-way binding can write without effect.
        /// </summary>
        public decimal TotalCreditLimit
        {
            get
            {
                return (Entity.CreditLimit ?? 0) + (Entity.BankCreditLimit ?? 0);
            }
            set
            {

            }
        }

        /// <summary>
        /// Sum of the nine risk components, each null read as 0; the setter does nothing.
        /// </summary>
        public decimal TotalRisk
        {
            get
            {
                return (Entity.PendingOrdersRisk ?? 0) +
                    (Entity.StockRisk ?? 0) +
                    (Entity.ShippedRisk ?? 0) +
                    (Entity.ExpiredAccountingRisk ?? 0) +
                    (Entity.AccountingRisk ?? 0) +
                    (Entity.AdvanceAccountingRisk ?? 0) +
                    (Entity.CashRisk ?? 0) +
                    (Entity.ExpensesRisk ?? 0) +
                    (Entity.UnpaidBillsRisk ?? 0);
            }
            set
            {

            }
        }

        /// <summary>
        /// Remaining margin. Example: limits 1000 + 500 = 1500 and risks totaling 1800 give -300,
        /// which also makes IsRiskWarning true.
        /// </summary>
        public decimal Risk
        {
            get
            {
                return this.TotalCreditLimit - this.TotalRisk;
            }
            set
            {

            }
        }

        /// <summary>
        /// Prefers the IBAN; falls back to the linked bank's account number, and returns an empty
        /// string when there is neither.
        /// </summary>
        public string AccountNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(Entity.Iban))
                {
                    return Entity.Iban;
                }
                else
                if (Entity.Bank != null)
                {
                    return Entity.Bank.AccountNumber;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Checks run in this order and the first match decides. With the setting on, any limit
        /// that has a value, even zero, enables checks. Otherwise the first pair of CustomizedCode
        /// builds always checks, the second pair checks only when any of the nine risk components
        /// is non-zero, and all other builds check only when TotalCreditLimit is not zero.
        /// </summary>
        public bool ShouldCheckRiskInfos
        {
            get
            {
                var showIfIsZero = AppSettings.GetValue<bool>("ManufacturingInformations.ShowRiskInfosIfCreditLimitIsZero");
                if (showIfIsZero)
                {
                    return Entity.CreditLimit.HasValue || Entity.BankCreditLimit.HasValue;
                }
                else
                if (CustomizedCode.IsVellalor() || CustomizedCode.IsDrabeRia())
                {
                    return true;
                }
                else if (CustomizedCode.IsPapelera() || CustomizedCode.IsSaeco())
                {
                    return !MathExtensions.IsNullOrZero(Entity.PendingOrdersRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.StockRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.ShippedRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.ExpiredAccountingRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.AccountingRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.AdvanceAccountingRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.CashRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.ExpensesRisk) ||
                    !MathExtensions.IsNullOrZero(Entity.UnpaidBillsRisk);
                }
                else
                {
                    return TotalCreditLimit != 0;
                }
            }
        }

        /// <summary>
        /// Returns -1 when risk checks are off. Otherwise it gives Risk as a percentage of
        /// TotalCreditLimit, with the divisor raised to at least 1. Example: limit 1500, risk 1200,
        /// Risk 300, 300 / 1500 * 100 = 20.
        /// </summary>
        public decimal RiskPercentage
        {
            get
            {
                if (ShouldCheckRiskInfos)
                {
                    var totalCreditLimit = TotalCreditLimit;

                    var showIfIsZero = AppSettings.GetValue<bool>("ManufacturingInformations.ShowRiskInfosIfCreditLimitIsZero");
                    if (showIfIsZero)
                    {
                        // With the setting on, a zero limit becomes 1, so a customer with risk 50
                        // and no limit gets (0 - 50) / 1 * 100 = -5000 rather than 0.
                        totalCreditLimit = totalCreditLimit == 0 ? 1 : totalCreditLimit;
                    }

                    // Reached with zero only when the setting is off, which gives 0 rather than a
                    // division by zero.
                    if (MathExtensions.IsNullOrZero(totalCreditLimit))
                    {
                        return 0;
                    }

                    // Any limit below 1, negative ones included, is divided as 1, while Risk still
                    // uses the real limit.
                    if (totalCreditLimit < 1)
                    {
                        totalCreditLimit = 1;
                    }

                    return (Risk / (totalCreditLimit)) * 100.0M;
                }
                return -1;
            }
        }

        /// <summary>
        /// Maps the risk state to 1, 2 or 3. Risk above 20 percent gives 3, from 0 to 20 percent
        /// gives 2, and below 0 gives 1; the -1 returned when checks are off therefore also gives
        /// 1. Example: 20 exactly gives 2, 25 gives 3.
        /// </summary>
        public int RiskWarningPriority
        {
            get
            {
                var showIfIsZero = AppSettings.GetValue<bool>("ManufacturingInformations.ShowRiskInfosIfCreditLimitIsZero");
                // For the first pair of CustomizedCode builds, or with the setting on, a limit of
                // zero or less gives 1 without looking at the percentage.
                if ((CustomizedCode.IsVellalor() || CustomizedCode.IsDrabeRia() || showIfIsZero) && TotalCreditLimit <= 0)
                {
                    return 1;
                }

                decimal dangerThreshold = 20;
                decimal warningThreshold = 0;

                if (RiskPercentage > dangerThreshold)
                {
                    return 3;
                }
                else if (RiskPercentage >= warningThreshold)
                {
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Same text as GetBlockedCustomerInfos, exposed as a property for binding.
        /// </summary>
        public string CustomerRiskInfos
        {
            get
            {
                return GetBlockedCustomerInfos();
            }
        }

        public bool IsRiskWarning
        {
            get
            {
                // Depends only on the sign of Risk, not on ShouldCheckRiskInfos, so it can be true
                // while the percentage is -1.
                return this.Risk < 0;
            }
        }

        #endregion

        /// <summary>
        /// Two CustomizedCode builds show "Code - Name1"; every other build shows Name1 alone.
        /// </summary>
        public override string ToString()
        {
            if (CustomizedCode.IsTelriria() || CustomizedCode.IsRalvoro())
            {
                return Entity.Code + " - " + Entity.Name1;
            }
            else
            {
                return Entity.Name1;
            }
        }

        /// <summary>
        /// A new TableModel on each read; the "as Table" cast gives null if the cached table is not
        /// a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Formats the city as "Name(ProvinceCode)"; a city with no province gives "Name()", and an
        /// unmatched CityId gives an empty string.
        /// </summary>
        public string CityandProvinceName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var city = dbContext.Cities.Include("Province").Where(x => x.Id == Entity.CityId).FirstOrDefault();

                    return city != null ? city.Name + "(" + city.Province?.Code + ")" : string.Empty;
                }
            }
        }

        public bool HasAnyDestinations
        {
            get
            {
                if (Entity.IsNew) // in caso di new è solo in memoria
                {
                    return Entity.CustomerDestinations.Any(x => !x.IsDeleted);
                }

                // in caso di cliente già esistente verifica su DB
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // For a saved customer only rows already in the database count, so
                    // destinations added in memory and not yet saved are ignored.
                    var any = dbContext.CustomersDestinations.Any(x => !x.IsDeleted && x.CustomerId == Entity.Id);
                    return any;
                }
            }
        }

        public CustomerModel() { }

        /// <summary>
        /// Loads the customer by id through the base constructor, using the caller's context.
        /// </summary>
        public CustomerModel(int customerId, ErpDatabaseContainer dbContext) : base(customerId, dbContext) { }

        public CustomerModel(int customerId, ErpDatabaseContainer dbContext, List<string> includes) : base (customerId, dbContext, includes) { }

        /// <summary>
        /// For a new entity, fills defaults before the form shows it. ComboBoxItem defaults are
        /// found by item name and combo description and throw if missing; the other defaults take
        /// the row flagged as default and fall back to 0 when none is flagged.
        /// </summary>
        public CustomerModel(Customer entity) : base(entity)
        {
            if (Entity != null && Entity.IsNew)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Save treats this exact marker as a customer with no code yet and replaces it
                    // from the counter.
                    Entity.Code = "#######";
                    Entity.CustomerTypeId = dbContext.ComboBoxItems.Where(x => x.Name == "Cliente Effettivo" && x.ComboBox.Description == "CustomerTypes").First().Id;
                    Entity.BlockId = dbContext.ComboBoxItems.Where(x => x.Name == "Cliente Non Bloccato" && x.ComboBox.Description == "CustomerBlocks").First().Id;
                    Entity.DefaultOrderTemplateId = dbContext.ComboBoxItems.Where(x => x.Name == "Produzione e Spedizione" && x.ComboBox.Description == "DefaultOrderTemplates").First().Id;
                    Entity.CurrencyId = dbContext.Currencies.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                    Entity.TransportTypeId = dbContext.TransportTypes.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                    Entity.DeadlineId = dbContext.Deadlines.Where(x => !x.IsDeleted && x.IsCustomerDefault).FirstOrDefault()?.Id ?? 0;
                    Entity.PaymentMethodId = dbContext.PaymentMethods.Where(x => !x.IsDeleted && x.IsCustomerDefault).FirstOrDefault()?.Id ?? 0;
                    Entity.CarriageTypeId = dbContext.CarriageTypes.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id ?? 0;
                    Entity.VatId = dbContext.Vats.Where(x => x.IsDefault && !x.IsDeleted).FirstOrDefault()?.Id ?? 0;
                    // Order admission and confirmation rule ids come from AppSettings; the
                    // admission default equals NoRulesOrderAdmissionId.
                    Entity.OrderAdmissionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderAdmissionRules:NoRules");
                    Entity.OrderConfirmationRuleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderConfirmationRules:Recommended");
                    Entity.City = null; //hotfix per aggiungere il cliente
                    Entity.CityId = -1; //hotfix per aggiungere il cliente

                    if (CustomizedCode.IsPapelera())
                    {
                        // Runs after the unblocked default, so in this build new customers start
                        // blocked.
                        Entity.BlockId = dbContext.ComboBoxItems.Where(x => x.Name == "Cliente Bloccato" && x.ComboBox.Description == "CustomerBlocks").First().Id;
                    }

                    if (CustomizedCode.IsFentenia())
                    {
                        // In this build new customers start inactive.
                        Entity.IsActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies each named include, then returns the customer untracked, or null if no row has
        /// the id; the entity stays detached after the context is disposed.
        /// </summary>
        public override Customer GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Customers.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<Customer> GetEntities(Expression<Func<Customer, bool>> predicate, IEnumerable<string> defaultIncludes)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Customers.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the deferred
                // query would fail when enumerated later.
                return query.AsNoTracking().Where(predicate).ToList<Customer>().AsEnumerable();
            }
        }

        /// <summary>
        /// Takes the next code from the customer counter when one exists and discards the returned
        /// id; with no counter, Code is left unchanged. The counter lookup runs twice, once in the
        /// existence check and once here.
        /// </summary>
        public void SetCustomerCode(ErpDatabaseContainer dbContext)
        {
            if (ExistCustomerCounterModel(dbContext))
            {
                int id;
                Entity.Code = GetCustomerCounterModel(dbContext).GetNextAvailableCodeAndId(out id);
            }
        }

        /// <summary>
        /// Same pattern for ExternalCode, using the external counter.
        /// </summary>
        public void SetCustomerExternalCode(ErpDatabaseContainer dbContext)
        {
            if (ExistCustomerExternalCounterModel(dbContext))
            {
                int id;
                Entity.ExternalCode = GetCustomerExternalCounterModel(dbContext).GetNextAvailableCodeAndId(out id);
            }
        }

        /// <summary>
        /// True when GetCustomerCounterModel finds a counter, at the cost of running its lookup
        /// queries.
        /// </summary>
        public bool ExistCustomerCounterModel(ErpDatabaseContainer dbContext)
        {
            var counterModel = GetCustomerCounterModel(dbContext);

            if (counterModel != null)
            {
                return true;
            }

            return false;
        }

        public bool ExistCustomerExternalCounterModel(ErpDatabaseContainer dbContext)
        {
            var counterModel = GetCustomerExternalCounterModel(dbContext);

            if (counterModel != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries a counter keyed on the Customers table, its CustomerTypeId field and this
        /// customer's type id as text, for example "12", then a table-level counter, else null.
        /// First throws if the Customers table or the field row is missing.
        /// </summary>
        public CounterModel GetCustomerCounterModel(ErpDatabaseContainer dbContext)
        {
            var tableId = dbContext.Tables.Where(x => x.Name == "Customers").First().Id;
            var fieldId = dbContext.TableFields.Where(x => x.Name == "CustomerTypeId" && x.TableId == tableId).Select(x => x.Id).First();
            var model = ViewModels.CountersViewModel.GetCounter(tableId, fieldId, Entity.CustomerTypeId.ToString(), dbContext, null);

            if (model != null)
            {
                return model;
            }
            else
            {
                model = ViewModels.CountersViewModel.GetCounter(tableId, dbContext, null);
                if (model != null)
                {
                    return model;
                }
            }

            return null;
        }

        /// <summary>
        /// Only a counter on the ExternalCode field is tried; there is no table-level fallback, so
        /// null means no external counter.
        /// </summary>
        public CounterModel GetCustomerExternalCounterModel(ErpDatabaseContainer dbContext)
        {
            var tableId = dbContext.Tables.Where(x => x.Name == "Customers").First().Id;
            var fieldId = dbContext.TableFields.Where(x => x.Name == "ExternalCode" && x.TableId == tableId).Select(x => x.Id).First();
            var model = ViewModels.CountersViewModel.GetCounter(tableId, fieldId, null, dbContext, null);

            if (model != null)
            {
                return model;
            }

            return null;
        }

        /// <summary>
        /// Codes are assigned before the entity is attached, so the inserted row already carries
        /// them. If no counter exists, Code keeps the marker and ExternalCode copies it.
        /// </summary>
        public override Customer Save(ErpDatabaseContainer dbContext)
        {
            if (Entity.Code == "#######")
            {
                SetCustomerCode(dbContext);
            }

            if (string.IsNullOrEmpty(Entity.ExternalCode))
            {
                SetCustomerExternalCode(dbContext);
                if (string.IsNullOrEmpty(Entity.ExternalCode))
                {
                    // With no external counter, or one that returns nothing, ExternalCode copies
                    // Code.
                    Entity.ExternalCode = Entity.Code;
                }
            }

            // An entity this context is not tracking is brought in through Add, which marks it
            // Added.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Customers.Add(Entity);
            }

            // Runs before SaveChanges, so whatever it stages on dbContext is written in the same
            // call.
            BomModel.ManageLabelTypes(dbContext, Entity.StandardLabelType, Entity.CustomLabelType);

            // The entity is returned, and the external sync runs, when any row was written,
            // including rows written with the customer. No row written returns null and skips
            // SyncCustomer.
            int entities = dbContext.SaveChanges();
            if (entities > 0)
            {
                Helpers.CustomerInterfacesHelper.SyncCustomer(dbContext, this);
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id using the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Uses the caller's context, or creates one and disposes it only in that case. First
        /// throws if no customer has the id. Every removal is staged and then written by one
        /// SaveChanges call.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool dbContextCreatedHere = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextCreatedHere = true;
            }

            // The includes load each dependent collection so the loops below can remove their rows
            // explicitly.
            var customer = dbContext.Customers
                .Include(x => x.AddressBooks.Select(y => y.AddressBookDetails))
                .Include(x => x.CustomerDestinations.Select(y => y.Destination.AddressBooks.Select(z => z.AddressBookDetails)))
                .Include(x => x.CustomerDestinations.Select(y => y.Destination.DestinationTimetables))
                .Include(x => x.CustomerPalletizations)
                .Include(x => x.CustomerTolerances)
                .Include(x => x.Distances)
                .Where(x => x.Id == id)
                .First();

            //ci sono numerose dipendenze da customerdestination la sua cancellazione è molto complicata quindi vengono cancellate manualmente
            foreach (var customerDestination in customer.CustomerDestinations.ToList())
            {
                //cancella i dettagli dei dettagli dei dettagli degli indirizzi della destinazione
                foreach (var detail in customerDestination.Destination.AddressBooks.SelectMany(x => x.AddressBookDetails).ToList())
                {
                    dbContext.AddressBookDetails.Remove(detail);
                }

                // The count always includes this customer's own link, deleted or not. A count
                // above one means another customer also points at the same Destination, so only
                // the link is removed and the shared Destination stays. Example: two customers
                // share destination 7, so the count is 2 and destination 7 is kept.
                var customerDestinations = dbContext.CustomersDestinations.Where(x => (!x.IsDeleted || x.Id == customerDestination.Id) && x.DestinationId == customerDestination.DestinationId).ToList();
                // ToList snapshots each collection before removing from it, since removing an
                // entity can change the navigation collection being enumerated.
                if (customerDestinations.Count() > 1)
                {
                    dbContext.CustomersDestinations.Remove(customerDestination);
                }
                else
                {
                    dbContext.Destinations.Remove(customerDestination.Destination);
                    dbContext.CustomersDestinations.Remove(customerDestination);
                }
            }

            foreach (var palletization in customer.CustomerPalletizations.ToList())
            {
                // Palletizations, tolerances, the customer's own address book details and
                // distances are each removed row by row.
                dbContext.CustomerPalletizations.Remove(palletization);
            }

            foreach (var tolerance in customer.CustomerTolerances.ToList())
            {
                dbContext.CustomerTolerances.Remove(tolerance);
            }

            //cancella i dettagli dei dettagli degli indirizzi del cliente
            foreach (var detail in customer.AddressBooks.SelectMany(x => x.AddressBookDetails).ToList())
            {
                dbContext.AddressBookDetails.Remove(detail);
            }

            foreach (var distance in customer.Distances.ToList())
            {
                dbContext.Distances.Remove(distance);
            }

            // The customer row is removed last, after all its staged dependents.
            dbContext.Customers.Remove(customer);

            int entities = dbContext.SaveChanges();

            if (entities > 0)
            {
                // After a successful write, reports the deleted id for the Customers entity to the
                // connectivity helper, with the current user id or 0 when there is no session.
                DynaConnect.DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "JalvovikIO", "Customers", id);
            }

            if (dbContextCreatedHere)
            {
                dbContext.Dispose();
            }

            // True when SaveChanges wrote at least one row.
            return entities > 0;
        }

        /// <summary>
        /// Builds multi-line text of localized labels and amounts with two decimals in the current
        /// culture. A null amount leaves only the label and colon, while Risk30 null shows 0.00.
        /// Blank lines separate limits, operational risks, accounting risks and totals. Reliability
        /// index, last report year (skipped when null or 0) and last update date (dd/MM/yyyy) are
        /// added only when present.
        /// </summary>
        public string GetBlockedCustomerInfos()
        {
            var infos = new StringBuilder();

            infos.Append($"{Properties.Resources.Entities_Customer_Properties_CreditLimit_Label}: " + Entity.CreditLimit?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_BankCreditLimit_Label}: " + Entity.BankCreditLimit?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_TotalCreditLimit_Label}: " + TotalCreditLimit.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_PendingOrdersRisk_Label}: " + Entity.PendingOrdersRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_StockRisk_Label}: " + Entity.StockRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_ShippedRisk_Label}: " + Entity.ShippedRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_ExpiredAccountingRisk_Label}: " + Entity.ExpiredAccountingRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_AccountingRisk_Label}: " + Entity.AccountingRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_AdvanceAccountingRisk_Label}: " + Entity.AdvanceAccountingRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_CashRisk_Label}: " + Entity.CashRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_ExpensesRisk_Label}: " + Entity.ExpensesRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_UnpaidBillsRisk_Label}: " + Entity.UnpaidBillsRisk?.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_Risk_Label}: " + Risk.ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append($"{Properties.Resources.Entities_Customer_Properties_Risk30_Label}: " + (Entity.Risk30 ?? 0).ToString("N2"));
            infos.Append(Environment.NewLine);
            infos.Append(Environment.NewLine);

            if (!string.IsNullOrWhiteSpace(Entity.ReliabilityIndex))
            {
                infos.Append($"{Properties.Resources.Entities_Customer_Properties_ReliabilityIndex_Label}: ");
                infos.Append(Entity.ReliabilityIndex);
                infos.Append(Environment.NewLine);
            }

            if (!MathExtensions.IsNullOrZero(Entity.LastFinancialReportYear))
            {
                infos.Append($"{Properties.Resources.Entities_Customer_Properties_LastFinancialReportYear_Label}: ");
                infos.Append(Entity.LastFinancialReportYear ?? 0);
                infos.Append(Environment.NewLine);
            }

            if (Entity.LastReliabilityIndexUpdate != null)
            {
                infos.Append($"{Properties.Resources.Entities_Customer_Properties_LastReliabilityIndexUpdate_Label}: ");
                infos.Append(Entity.LastReliabilityIndexUpdate?.ToString(("dd/MM/yyyy")));
                infos.Append(Environment.NewLine);
            }

            return infos.ToString();
        }

        /// <summary>
        /// Creates the customer validators on first use and keeps them, then lets the base class
        /// run the validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CustomerValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new CustomerWarningValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Reads only the column; null both when the customer does not exist and when no default
        /// certification is set.
        /// </summary>
        public static int? GetDefaultCertificationId(int customerId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Customers
                    .Where(x => x.Id == customerId)
                    .AsNoTracking()
                    .Select(x => x.DefaultCertificationId)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Same single-column read for PalletTypeId, with the same null for a missing customer.
        /// </summary>
        public static int? GetDefaultPalletTypeId(int customerId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Customers
                    .Where(x => x.Id == customerId)
                    .AsNoTracking()
                    .Select(x => x.PalletTypeId)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Opens its own context for callers that do not hold one.
        /// </summary>
        public static int GetDefaultCustomerId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetDefaultCustomerId(dbContext);
            }
        }

        /// <summary>
        /// The generic customer code comes from AppSettings; when no customer has that code the
        /// result is 0, the default int from FirstOrDefault.
        /// </summary>
        public static int GetDefaultCustomerId(ErpDatabaseContainer dbContext)
        {
            var defaultCustomerCode = AppSettings.GetValue("ManufacturingInformations.CodiceClienteGenerico");

            return dbContext.Customers.Where(x => x.Code == defaultCustomerCode).AsNoTracking().Select(x => x.Id).FirstOrDefault();
        }

    }
}
