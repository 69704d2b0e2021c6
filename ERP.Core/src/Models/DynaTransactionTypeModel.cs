/*
 * Wraps a TransactionType entity, exposing boolean category flags and database reads, saves and
 * deletes through ErpDatabaseContainer. Each flag compares one of the entity's id properties, or
 * its AllowedSign enum, with a value read at call time. GetEntity and GetEntities each open a
 * short-lived context on the selected connection string and hand back untracked entities, so they
 * never share state with a context the model was built with. Save works on a context the caller
 * passes in. Delete by id either uses the caller's context or opens its own, and the other Delete
 * overload forwards Entity.Id to it. Validate installs DynaTransactionTypeValidator before
 * deferring to the base class.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for a warehouse transaction type. Each "Is..." flag compares an entity id with an id
    /// read from application settings on every access, so a configuration change applies without a
    /// restart.
    /// </summary>
    public class DynaTransactionTypeModel : BaseModel<TransactionType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// These ids are settings, not constants. Two categories configured with the same value
        /// make both flags true at once.
        /// </summary>
        public static int CustomerAccountTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
        /// <summary>
        /// Each category has its own settings group, so the same number may appear in two groups
        /// without conflict; every flag below compares just one entity property with one group's
        /// ids.
        /// </summary>
        public static int SupplierAccountTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
        public static int MachineAccountTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");
        public static int DepositAccountTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

        /// <summary>
        /// Worked case: with Entity.AccountTypeId equal to 5 and the Customer setting equal to 5,
        /// IsAccountTypeIdCustomer is true; changing the setting to 6 makes it false on the next
        /// read without touching the entity.
        /// </summary>
        public bool IsAccountTypeIdCustomer => Entity.AccountTypeId == CustomerAccountTypeId;
        public bool IsAccountTypeIdSupplier => Entity.AccountTypeId == SupplierAccountTypeId;
        public bool IsAccountTypeIdMachine => Entity.AccountTypeId == MachineAccountTypeId;
        public bool IsAccountTypeIdDeposit => Entity.AccountTypeId == DepositAccountTypeId;

        /// <summary>
        /// Treatment ids live in the TransactionTypeTreatments group, apart from the account type
        /// ids above.
        /// </summary>
        public static int InboundTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
        public static int OutboundTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
        public static int TransformationTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");


        /// <summary>
        /// These three flags test only Entity.TreatmentId.
        /// </summary>
        public bool IsTreatmentIdInbound => Entity.TreatmentId == InboundTreatmentId;
        public bool IsTreatmentIdOutbound => Entity.TreatmentId == OutboundTreatmentId;
        public bool IsTreatmentIdTransformation => Entity.TreatmentId == TransformationTreatmentId;

        /// <summary>
        /// Four reference ids, so four flags below test Entity.ReferenceId.
        /// </summary>
        public static int NotReferredReferenceId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:NotReferred");
        public static int PurchaseOrderReferenceId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:PurchaseOrder");
        public static int SalesOrderReferenceId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:SalesOrder");
        public static int SalesOrderAndQuoteReferenceId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:SalesOrderAndQuote");

        /// <summary>
        /// Each flag tests Entity.ReferenceId against one reference setting.
        /// </summary>
        public bool IsReferenceIdNotReferred => Entity.ReferenceId  == NotReferredReferenceId;
        public bool IsReferenceIdPurchaseOrder => Entity.ReferenceId  == PurchaseOrderReferenceId;
        public bool IsReferenceIdSalesOrder => Entity.ReferenceId == SalesOrderReferenceId;
        public bool IsReferenceIdSalesOrderAndQuote => Entity.ReferenceId == SalesOrderAndQuoteReferenceId;

        /// <summary>
        /// Property names and key text differ in spelling: UnloadIsFiscalId looks up the key ending
        /// in UnLoad, and only the key string decides which setting is read.
        /// </summary>
        public static int NotFiscalIsFiscalId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal");
        public static int LoadIsFiscalId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:Load");
        public static int UnloadIsFiscalId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:UnLoad");

        /// <summary>
        /// These flags test Entity.IsFiscalId.
        /// </summary>
        public bool IsIsFiscalIdNotFiscal => Entity.IsFiscalId == NotFiscalIsFiscalId;
        public bool IsIsFiscalIdLoad => Entity.IsFiscalId == LoadIsFiscalId;
        public bool IsIsFiscalIdUnload => Entity.IsFiscalId == UnloadIsFiscalId;

        /// <summary>
        /// Same layout as the fiscal group, read from the TransactionTypeIsManagement section.
        /// </summary>
        public static int NotManagedIsManagementId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:NotManaged");
        public static int LoadIsManagementId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:Load");
        public static int UnloadIsManagementId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:UnLoad");

        /// <summary>
        /// All three management flags test Entity.IsManagementId; the last two keep the spelling
        /// IsIsManagment in their names.
        /// </summary>
        public bool IsIsManagementIdNotManaged => Entity.IsManagementId == NotManagedIsManagementId;
        public bool IsIsManagmentIdLoad => Entity.IsManagementId == LoadIsManagementId;
        public bool IsIsManagmentIdUnload => Entity.IsManagementId == UnloadIsManagementId;

        /// <summary>
        /// Property names do not match their keys here: LoadValueModeId reads ValueInbound,
        /// UnloadValueModeId reads OutboundToValueAutomatically, AdjustmentValueModeId reads
        /// ManualAdjustment. Renaming a configuration entry means changing the string, not the
        /// property.
        /// </summary>
        public static int LoadValueModeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypesValueTypes:ValueInbound");
        public static int UnloadValueModeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypesValueTypes:OutboundToValueAutomatically");
        public static int AdjustmentValueModeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypesValueTypes:ManualAdjustment");

        /// <summary>
        /// These flags test Entity.ValueModeId.
        /// </summary>
        public bool IsValueModeIdLoad => Entity.ValueModeId == LoadValueModeId;
        public bool IsValueModeIdUnload => Entity.ValueModeId == UnloadValueModeId;
        public bool IsValueModeIdAdjustment => Entity.ValueModeId == AdjustmentValueModeId;


        /// <summary>
        /// Subcontractor treatment ids, read from their own settings section.
        /// </summary>
        public static int SubcontractorLoadId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
        public static int SubcontractorUnloadId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");
        public static int SubcontractorProductionId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

        /// <summary>
        /// These flags test Entity.SubcontractorTreatmentId.
        /// </summary>
        public bool IsSubcontractorTreatmentIdLoad => Entity.SubcontractorTreatmentId == SubcontractorLoadId;
        public bool IsSubcontractorTreatmentIdUnload => Entity.SubcontractorTreatmentId == SubcontractorUnloadId;
        public bool IsSubcontractorTreatmentIdProduction => Entity.SubcontractorTreatmentId == SubcontractorProductionId;

        /// <summary>
        /// Invoicing ids; the third key is spelled NotMenaged and is looked up exactly as written.
        /// </summary>
        public static int ActiveInvoicingId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
        public static int PassiveInvoicingId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
        public static int NotMenagedInvoicingId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:NotMenaged");

        /// <summary>
        /// These flags test Entity.InvoicingId.
        /// </summary>
        public bool IsInvoicingIdActive => Entity.InvoicingId == ActiveInvoicingId;
        public bool IsInvoicingIdPassive => Entity.InvoicingId == PassiveInvoicingId;
        public bool IsInvoicingIdNotMenaged => Entity.InvoicingId == NotMenagedInvoicingId; 

        /// <summary>
        /// Third-party treatment ids for invoice, load and unload.
        /// </summary>
        public static int InvoiceThirdPartyTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyInvoice");
        public static int LoadThirdPartyTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyLoad");
        public static int UnloadThirdPartyTreatmentId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyUnload");

        /// <summary>
        /// These flags test Entity.ThirdPartyTreatmentId.
        /// </summary>
        public bool IsThirdPartyTreatmentIdInvoice => Entity.ThirdPartyTreatmentId == InvoiceThirdPartyTreatmentId;
        public bool IsThirdPartyTreatmentIdLoad => Entity.ThirdPartyTreatmentId == LoadThirdPartyTreatmentId;
        public bool IsThirdPartyTreatmentIdUnload => Entity.ThirdPartyTreatmentId == UnloadThirdPartyTreatmentId;

        /// <summary>
        /// Settings read on each access, with no caching.
        /// </summary>
        public static bool ShouldUseTransportDateTime => AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");
        /// <summary>
        /// Unlike the id settings, this one is read as a string and returned unchanged.
        /// </summary>
        public static string OnlyInvoiceProductGroup => AppSettings.GetValue<string>("DepositInformations.OnlyInvoice");

        /// <summary>
        /// These compare against TransactionTypeAllowedSign members fixed in code, so unlike the
        /// flags above they do not change with configuration.
        /// </summary>
        public bool IsAllowedSignMixed => Entity.AllowedSign == TransactionTypeAllowedSign.Mix;
        public bool IsAllowedSignPositive => Entity.AllowedSign == TransactionTypeAllowedSign.Plus;
        public bool IsAllowedSignNegative => Entity.AllowedSign == TransactionTypeAllowedSign.Mines;

        public DynaTransactionTypeModel() : base() { }
        /// <summary>
        /// Passes the id and context straight to BaseModel; how the entity is loaded from them is
        /// decided there.
        /// </summary>
        public DynaTransactionTypeModel(int transactionTypeId, ErpDatabaseContainer dbContext) : base(transactionTypeId, dbContext) { }
        /// <summary>
        /// Same as above, plus a list of navigation paths handed to the base constructor.
        /// </summary>
        public DynaTransactionTypeModel(int transactionTypeId, ErpDatabaseContainer dbContext, List<string> includes) : base(transactionTypeId, dbContext, includes) { }
        /// <summary>
        /// A null argument becomes a new empty TransactionType, so Entity is never null here.
        /// </summary>
        public DynaTransactionTypeModel(TransactionType entity = null) : base(entity ?? new TransactionType()) { }

        /// <summary>
        /// Opens a fresh context on every call, ignoring any context used to build the model, so
        /// the returned entity belongs to no context.
        /// </summary>
        public override TransactionType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
          
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The cast lets the Include results, which are IQueryable, be assigned back to the
                // same variable.
                var entities = (IQueryable<TransactionType>)dbContext.TransactionTypes;

                // A null or empty include list loads no navigation properties.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // Returns a detached entity, or null when no row has this id.
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

       

        /// <summary>
        /// The predicate is an expression so Entity Framework can translate it into SQL; a
        /// predicate it cannot translate fails when ToList runs.
        /// </summary>
        public override IEnumerable<TransactionType> GetEntities(Expression<Func<TransactionType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = (IQueryable<TransactionType>)dbContext.TransactionTypes;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // ToList runs the query while the context is still open. Callers get detached
                // entities.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override TransactionType Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override TransactionType Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override TransactionType Duplicate(TransactionType entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses and leaves open the caller's context. Save does not call Validate, so callers
        /// wanting the rules checked run Validate first.
        /// </summary>
        public override TransactionType Save(ErpDatabaseContainer dbContext)
        {
            int saveResult;

            // Only detached entities are added. A tracked entity is saved through change tracking.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.TransactionTypes.Add(Entity);

            // SaveChanges writes every pending change in the passed context, so the count can
            // include rows the caller changed before calling Save.
            saveResult = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (saveResult > 0)
                return Entity;

            // Reached when nothing was written, for example when the entity is tracked and has no
            // changes.
            return null;
        }


        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so the entity is fetched again inside the context instead of removing
            // the model's own instance.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this method created the context, so it disposes only a context it
            // owns.
            var localContext = false;
            var deleteResult = 0;

            // When no context is given, a local one is created and disposed here. A context the
            // caller passes in stays open.
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localContext = true;
            }

            // Children and pallet rules are loaded so the context knows about them when the type
            // is removed. Without them, removal could run into constraints from rows it has not
            // loaded.
            var query = (IQueryable<TransactionType>)dbContext.TransactionTypes.Include(nameof(TransactionType.TransactionTypeChildrenRules)).Include(nameof(TransactionType.TransactionTypePalletRules));
            // First throws when the id does not exist.
            var entity = query.Where(x => x.Id == id).First();
            // Remove marks the type as deleted in the context; nothing reaches the database until
            // SaveChanges.
            dbContext.TransactionTypes.Remove(entity);
            // As with Save, this also writes any other pending changes in a context the caller
            // passed in.
            deleteResult = dbContext.SaveChanges();

            if (localContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return deleteResult > 0 ? true : false;
        }

        public override bool Validate()
        {
            // The validator is created lazily on first use. A validator set beforehand is kept.
            if (Validator is null)
                Validator = new DynaTransactionTypeValidator();

            return base.Validate();
        }
    }
}
