/*
 * Wraps a TransactionTypeChildrenRule entity for the model layer and answers three kinds of
 * question about it: which configured option each rule field holds, what readable name that option
 * has, and how the entity is loaded, saved, deleted and validated. Option ids are read from app
 * settings on every access and compared with the entity's rule ids. Display names are fetched
 * through a short-lived ErpDatabaseContainer on the selected connection string and translated
 * through App.Resources. Table metadata is loaded once per instance and cached in _table. Save and
 * Delete can run on a caller-supplied context, so several changes can share one SaveChanges.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity comes from BaseModel; the type arguments tie this model to
    /// TransactionTypeChildrenRule rows and to the generic table metadata returned by Table.
    /// </summary>
    public class TransactionTypeChildrenRuleModel : BaseModel<TransactionTypeChildrenRule, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for the Table property; it stays null until Table is first read, then keeps that
        /// row for the life of this instance only, since it is not static.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #region Statuses
        /// <summary>
        /// Each static id reads its setting again on every call and keeps no copy, so a changed
        /// setting takes effect on the next comparison. For example, if this setting yields 5 and
        /// Entity.DocumentNumberRuleId is 5, IsDocumentNumberRuleIdCopyFromOriginal returns true.
        /// </summary>
        public static int DocumentNumberRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:CopyFromOriginal"); } }
        /// <summary>
        /// The instance flags dereference Entity directly, so they need an entity to be set; the
        /// optional-argument constructor ensures this by putting a new entity in place of null.
        /// </summary>
        public bool IsDocumentNumberRuleIdCopyFromOriginal { get { return Entity.DocumentNumberRuleId == DocumentNumberRuleCopyFromOriginalId; } }
        public static int DocumentNumberRuleNewNumerationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:NewNumeration"); } }
        public bool IsDocumentNumberRuleIdNewNumeration { get { return Entity.DocumentNumberRuleId == DocumentNumberRuleNewNumerationId; } }
        public static int DocumentNumberRuleAskDuringCreationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:AskDuringCreation"); } }
        public bool IsDocumentNumberRuleIdAskDuringCreation { get { return Entity.DocumentNumberRuleId == DocumentNumberRuleAskDuringCreationId; } }

        /// <summary>
        /// Date, holder, destination and deposit rules each offer two configured options: copy from
        /// the original or ask during creation.
        /// </summary>
        public static int DocumentDateRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentDateRules:CopyFromOriginal"); } }
        public bool IsDocumentDateRuleIdCopyFromOriginal { get { return Entity.DocumentDateRuleId == DocumentDateRuleCopyFromOriginalId; } }
        public static int DocumentDateRuleAskDuringCreationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentDateRules:AskDuringCreation"); } }
        public bool IsDocumentDateRuleIdAskDuringCreation { get { return Entity.DocumentDateRuleId == DocumentDateRuleAskDuringCreationId; } }

        public static int HolderRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildHolderRules:CopyFromOriginal"); } }
        public bool IsHolderRuleIdCopyFromOriginal { get { return Entity.HolderRuleId == HolderRuleCopyFromOriginalId; } }
        public static int HolderRuleAskDuringCreationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildHolderRules:AskDuringCreation"); } }
        public bool IsHolderRuleIdAskDuringCreation { get { return Entity.HolderRuleId == HolderRuleAskDuringCreationId; } }

        public static int DestinationRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDestinationRules:CopyFromOriginal"); } }
        public bool IsDestinationRuleIdCopyFromOriginal { get { return Entity.DestinationRuleId == DestinationRuleCopyFromOriginalId; } }
        public static int DestinationRuleAskDuringCreationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDestinationRules:AskDuringCreation"); } }
        public bool IsDestinationRuleIdAskDuringCreation { get { return Entity.DestinationRuleId == DestinationRuleAskDuringCreationId; } }

        public static int DepositRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDepositRules:CopyFromOriginal"); } }
        public bool IsDepositRuleIdCopyFromOriginal { get { return Entity.DepositRuleId == DepositRuleCopyFromOriginalId; } }
        public static int DepositRuleAskDuringCreationId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDepositRules:AskDuringCreation"); } }
        public bool IsDepositRuleIdAskDuringCreation { get { return Entity.DepositRuleId == DepositRuleAskDuringCreationId; } }

        /// <summary>
        /// Sales and purchase order rules offer four configured options: copy, automatic, manual
        /// and none. The production order group below has no automatic option.
        /// </summary>
        public static int SalesOrderRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:CopyFromOriginal"); } }
        public bool IsSalesOrderRuleIdCopyFromOriginal { get { return Entity.SalesOrderRuleId == SalesOrderRuleCopyFromOriginalId; } }
        public static int SalesOrderRuleAutomaticId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:Automatic"); } }
        public bool IsSalesOrderRuleIdAutomatic { get { return Entity.SalesOrderRuleId == SalesOrderRuleAutomaticId; } }
        public static int SalesOrderRuleManualId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:Manual"); } }
        public bool IsSalesOrderRuleIdManual { get { return Entity.SalesOrderRuleId == SalesOrderRuleManualId; } }
        public static int SalesOrderRuleNoneId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:None"); } }
        public bool IsSalesOrderRuleIdNone { get { return Entity.SalesOrderRuleId == SalesOrderRuleNoneId; } }

        public static int PurchaseOrderRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:CopyFromOriginal"); } }
        public bool IsPurchaseOrderRuleIdCopyFromOriginal { get { return Entity.PurchaseOrderRuleId == PurchaseOrderRuleCopyFromOriginalId; } }
        public static int PurchaseOrderRuleAutomaticId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:Automatic"); } }
        public bool IsPurchaseOrderRuleIdAutomatic { get { return Entity.PurchaseOrderRuleId == PurchaseOrderRuleAutomaticId; } }
        public static int PurchaseOrderRuleManualId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:Manual"); } }
        public bool IsPurchaseOrderRuleIdManual { get { return Entity.PurchaseOrderRuleId == PurchaseOrderRuleManualId; } }
        public static int PurchaseOrderRuleNoneId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:None"); } }
        public bool IsPurchaseOrderRuleIdNone { get { return Entity.PurchaseOrderRuleId == PurchaseOrderRuleNoneId; } }

        public static int ProductionOrderRuleCopyFromOriginalId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildProductionOrderRules:CopyFromOriginal"); } }
        public bool IsProductionOrderRuleIdCopyFromOriginal { get { return Entity.ProductionOrderRuleId == ProductionOrderRuleCopyFromOriginalId; } }
        public static int ProductionOrderRuleManualId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildProductionOrderRules:Manual"); } }
        public bool IsProductionOrderRuleIdManual { get { return Entity.ProductionOrderRuleId == ProductionOrderRuleManualId; } }
        public static int ProductionOrderRuleNoneId { get { return Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildProductionOrderRules:None"); } }
        public bool IsProductionOrderRuleIdNone { get { return Entity.ProductionOrderRuleId == ProductionOrderRuleNoneId; } }
        #endregion

        #region Inherited Properties
        /// <summary>
        /// Loads the metadata row whose EntityName is "TransactionTypeChildrenRule" on first access
        /// and returns the cached row after that.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed when the
                        // using block ends, and the cached entity outlives it.
                        ctx.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no such table row exists, so
                        // the first read of Table fails rather than returning null.
                        _table = ctx.Tables.Where(x => x.EntityName == "TransactionTypeChildrenRule").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read. The as cast yields null when the cached value
        /// is not a concrete Table, and that null is passed to the constructor.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Table); } }

        /// <summary>
        /// Returns "" when GeneratedTransactionTypeId is 0 or when no matching live transaction
        /// type exists. Otherwise it returns the code and description joined by a spaced dash: Code
        /// "INV" and Description "Invoice" give "INV - Invoice". Each read runs a database query.
        /// </summary>
        public string GeneratedTransactionTypeFullName
        {
            get
            {
                if (Entity.GeneratedTransactionTypeId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rows flagged IsDeleted are treated as absent, so a generated type that was
                    // soft-deleted shows as an empty name.
                    var transactionType = ctx.TransactionTypes.FirstOrDefault(x => x.Id == Entity.GeneratedTransactionTypeId && !x.IsDeleted);
                    if (transactionType == null)
                    {
                        return "";
                    }
                    return $"{transactionType.Code} - {transactionType.Description}";
                }
            }
        }

        /// <summary>
        /// Returns "" for an unset id, which is 0. Otherwise it looks up the ComboBoxItems row with
        /// that id and returns the localized text for its NameResourceKey. A non-zero id is
        /// expected to match an existing combo-box item, because the result of FirstOrDefault is
        /// used without a null check.
        /// </summary>
        public string DocumentNumberRuleFullName
        {
            get
            {
                if (Entity.DocumentNumberRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.DocumentNumberRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same combo-box lookup and resource translation are applied to DocumentDateRuleId, so
        /// the name shown matches whichever date option the IsDocumentDateRule flags detect.
        /// </summary>
        public string DocumentDateRuleFullName
        {
            get
            {
                if (Entity.DocumentDateRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.DocumentDateRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to HolderRuleId; an id of 0 means no holder rule was chosen
        /// and gives an empty string.
        /// </summary>
        public string HolderRuleFullName
        {
            get
            {
                if (Entity.HolderRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.HolderRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to DestinationRuleId; it opens its own context, so binding
        /// several of these names costs one query each.
        /// </summary>
        public string DestinationRuleFullName
        {
            get
            {
                if (Entity.DestinationRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.DestinationRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to DepositRuleId, with the same expectation that a non-zero
        /// id exists in ComboBoxItems.
        /// </summary>
        public string DepositRuleFullName
        {
            get
            {
                if (Entity.DepositRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.DepositRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to SalesOrderRuleId, covering any of its four configured
        /// options.
        /// </summary>
        public string SalesOrderRuleFullName
        {
            get
            {
                if (Entity.SalesOrderRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.SalesOrderRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to PurchaseOrderRuleId.
        /// </summary>
        public string PurchaseOrderRuleFullName
        {
            get
            {
                if (Entity.PurchaseOrderRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.PurchaseOrderRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }

        /// <summary>
        /// The same lookup is applied to ProductionOrderRuleId, the last of the rule display names.
        /// </summary>
        public string ProductionOrderRuleFullName
        {
            get
            {
                if (Entity.ProductionOrderRuleId == default)
                {
                    return "";
                }
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboBoxItem = ctx.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.ProductionOrderRuleId);
                    return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Passes no entity to the base. A call written as new TransactionTypeChildrenRuleModel()
        /// binds here rather than to the optional-argument overload, because C# prefers the
        /// candidate that omits no optional parameters.
        /// </summary>
        public TransactionTypeChildrenRuleModel() : base() { }

        /// <summary>
        /// An explicit null argument is replaced with a fresh, empty entity, so models built
        /// through this overload always have a non-null Entity.
        /// </summary>
        public TransactionTypeChildrenRuleModel(TransactionTypeChildrenRule entity = null) : base(entity ?? new TransactionTypeChildrenRule()) { }
        #endregion

        #region Inherited Methods
        /// <summary>
        /// Applies each include path in the order given, then reads the row with the matching id
        /// without tracking. It returns null when no row has that id. The context is disposed
        /// before the method returns, so only navigation properties named in defaultIncludes are
        /// populated.
        /// </summary>
        public override TransactionTypeChildrenRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionTypeChildrenRule> dbSet = ctx.TransactionTypeChildrenRules;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes) { dbSet = dbSet.Include(defaultInclude); }
                }
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The predicate is translated by Entity Framework into the query, so it must use only
        /// translatable expressions. ToList runs the query while the context is still open; without
        /// it, enumerating after disposal would fail. AsEnumerable only changes the static type.
        /// </summary>
        public override IEnumerable<TransactionTypeChildrenRule> GetEntities(Expression<Func<TransactionTypeChildrenRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionTypeChildrenRule> dbSet = ctx.TransactionTypeChildrenRules;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes) { dbSet = dbSet.Include(defaultInclude); }
                }
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// An entity not attached to dbContext is added, so the context inserts it. An entity the
        /// context already tracks keeps its current state. The result counts every state entry
        /// written by this SaveChanges call, so Entity is returned only when exactly one entry was
        /// written. Other pending changes in the same context make the count differ from 1, and the
        /// method then returns null even though the save ran.
        /// </summary>
        public override TransactionTypeChildrenRule Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.TransactionTypeChildrenRules.Add(Entity);
            int saveResult = dbContext.SaveChanges();
            if (saveResult == 1)
                return Entity;
            return null;
        }

        /// <summary>
        /// Deletes by the current entity's id on the given context; if that context is null, the
        /// overload below creates and disposes its own.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext) { return Delete(Entity.Id, dbContext); }

        /// <summary>
        /// Removes the row with the given id and saves at once. When no context is supplied, one is
        /// created here and disposed after saving; a supplied context is left open for the caller.
        /// Like Save, it reports success only when SaveChanges writes exactly one entry, so other
        /// pending changes in a shared context make it return false.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }
            // First throws InvalidOperationException when no row has this id, so deleting a
            // missing rule throws instead of returning false.
            var transactionTypeChildrenRules = dbContext.TransactionTypeChildrenRules.Where(x => x.Id == id).First();
            dbContext.TransactionTypeChildrenRules.Remove(transactionTypeChildrenRules);
            int saveResult = dbContext.SaveChanges();
            if (disposeContext)
                dbContext.Dispose();
            if (saveResult == 1)
                return true;
            return false;
        }

        /// <summary>
        /// A TransactionTypeChildrenRuleValidator is created only when no validator has been
        /// assigned yet; a validator set earlier by the caller is kept, and the base class runs the
        /// actual validation.
        /// </summary>
        public override bool Validate()
        {
            Validator = Validator ?? new TransactionTypeChildrenRuleValidator();
            return base.Validate();
        }
        #endregion

    }
}
