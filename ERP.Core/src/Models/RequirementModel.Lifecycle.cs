/*
 * Handles the lifecycle of requirement records: it sorts a requirement into a list type, reads
 * product stock, gathers notes inherited from related records, and loads, saves, deletes and
 * duplicates requirements. The read methods open their own short-lived database context and return
 * untracked entities. Save works on the caller's context, while Delete and Duplicate create a
 * context when none is passed. Status values are looked up through AppSettings keys. Save switches
 * RequestMade to RequestEdited on edits, and Delete, Duplicate and Delete's father update all use
 * RequestMade.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A null requirement counts as Purchase. A Production requirement returns before its
        /// product is examined. Other requirements read Product.ProductGroup.Material, so that
        /// chain must be loaded for them.
        /// </summary>
        public static RequirementListTypeEnum GetRequirementListType(Requirement requirement)
        {
            if (requirement == null)
                return RequirementListTypeEnum.Purchase;

            var cartonOtherProductTypes = new List<int>();
            cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet);
            cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.FoldingCarton);
            // An integrated factory adds four more sheet product types to the carton set. With
            // those types, printed or semifinished sheets also land in the Carton list.
            if (InstallationUtils.IsIntegratedFactory())
            {
                cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets);
                cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets);
                cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.ProtectionSheet);
                cartonOtherProductTypes.Add(ComboBoxItems.ProductGroupProductTypes.PrintedSheet);
            }

            // Type takes precedence over product type, so a production requirement for a folding
            // carton still returns Produciton.
            if (requirement.Type == RequirementTypeEnum.Production)
                return RequirementListTypeEnum.Produciton;
            else if (cartonOtherProductTypes.Contains(requirement.Product.ProductGroup.Material.ProductTypeId))
                return RequirementListTypeEnum.Carton;
            else
                return RequirementListTypeEnum.Purchase;
        }

        public decimal GetProductCurrentStock(int? productionOrderRowId = null)
        {
            // The context exists only for this one stock query and is disposed on return. The
            // optional production order row id is passed straight through to the helper along with
            // the entity's product and the current time.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return StocksHelpers.GetProductCurrentStock(
                    App.IsF1, Entity.ProductId, DateTime.Now, dbContext, null, null, null, productionOrderRowId, null, false, true, true, false
                );
            }
        }

        /// <summary>
        /// Matches notes to linking rules by entity name ("Bom", "Supplier", "ProductionOrderRow").
        /// It keeps the non-deleted notes whose TableRecordId equals the related record's id. Notes
        /// from the three sources are appended in that order without removing duplicates.
        /// </summary>
        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var result = new List<Note>();

            if (((int?)Entity.ProductId).IsNullOrZero() == false)
            {
                var bomNoteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Bom").Select(x => x.NoteUsageId).ToList();
                // Takes the first non-deleted BOM component for this product, using its own BomId
                // or, failing that, its alternative cycle's BomId. When nothing matches,
                // FirstOrDefault yields the default value, which the zero check below treats as
                // absent.
                var bomId = dbContext
                    .BomComponents
                    .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted)
                    .Select(x => x.BomId ?? x.BomAlternativeCycle.BomId)
                    .FirstOrDefault();
                if (((int?)bomId).IsNullOrZero() == false)
                    result.AddRange(dbContext.Notes.Where(x => bomNoteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomId).ToList());
                else
                {
                    // When the product has no BOM, it retries with the product id that
                    // _getOriginalRequirementProductId returns for this requirement.
                    var originalRequirementProductId = _getOriginalRequirementProductId(Entity.Id, dbContext);
                    bomId = dbContext
                        .BomComponents
                        .Where(x => x.ProductId == originalRequirementProductId && !x.IsDeleted)
                        .Select(x => x.BomId ?? x.BomAlternativeCycle.BomId)
                        .FirstOrDefault();
                    if (((int?)bomId).IsNullOrZero() == false)
                        result.AddRange(dbContext.Notes.Where(x => bomNoteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomId).ToList());
                }
            }

            if (Entity.SupplierId.IsNullOrZero() == false)
            {
                var supplierNoteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Supplier").Select(x => x.NoteUsageId).ToList();
                result.AddRange(dbContext.Notes.Where(x => supplierNoteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.SupplierId).ToList());
            }

            if (Entity.ProductionOrderRowId.IsNullOrZero() == false)
            {
                var productionOrderRowNoteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "ProductionOrderRow").Select(x => x.NoteUsageId).ToList();
                result.AddRange(dbContext.Notes.Where(x => productionOrderRowNoteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.ProductionOrderRowId).ToList());
            }

            return result;
        }

        /// <summary>
        /// Includes are applied by path name before filtering. The result is untracked and comes
        /// from a disposed context, and it is null when no row has the id.
        /// </summary>
        public override Requirement GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Requirements.AsQueryable();
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Requirement> GetEntities(Expression<Func<Requirement, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Requirements.AsQueryable();
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                // ToList runs the query before the context is disposed. Returning the bare query
                // would leave it bound to a closed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Detached entities are added, so they are inserted. Their state then becomes Added, which
        /// skips the RequestEdited switch below.
        /// </summary>
        public override Requirement Save(ErpDatabaseContainer dbContext)
        {
            // State Validation: Son durum Talep Yapıldı ve Modelin state'i Modified ise Talep Düzenleme durumuna al olarak set et
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Requirements.Add(Entity);

            if (Entity.StatusId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"))
            {
                // A separate context reads the stored status, because the tracked entity already
                // holds the edited values. Example: the stored status is RequestMade, the entity
                // is still RequestMade and its state is Modified, so the status becomes
                // RequestEdited.
                using (var dbContextTemp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var entity = dbContextTemp.Requirements.Where(x => x.Id == Entity.Id).Select(x => x.StatusId).FirstOrDefault();

                    if (entity == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade") &&
                        dbContext.Entry(Entity).State == EntityState.Modified)
                        Entity.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestEdited");
                }
            }

            var value = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written. Any other count,
            // including writes to related rows, gives null.
            return value == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// A context created here is disposed after saving, while a caller's context stays open.
        /// First throws when no requirement has the id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var createdContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }

            // FatherRequirementId'ye bakılarak bu id'nin, Net ihtiyaç tablolarındaki karşılığının olup olmadığı kontrol edilir
            // Bulunursa siblingentity'si null değilse sibling'leri karşılaştırılarak entitynin silinmesi gerekip gerekmediğine karar verilir
            // Bunun için Managed bilgileri karşılaştırılır ve ikisi de Manage = false set edilmişse silinebilecektir

            var entity = dbContext.Requirements.Where(x => x.Id == id).First();
            // A requirement with a father may have a sibling. The sibling is removed only when
            // neither it nor this entity is managed. The father is passed to SetRequirementState
            // with RequestMade when the sibling is removed or when there is no sibling.
            if (entity.FatherRequirementId.IsNullOrZero() == false)
            {
                var siblingEntity = GetSiblingRequirement(entity, dbContext);
                if (siblingEntity != null)
                {
                      if (IsManaged(entity) == false && IsManaged(siblingEntity) == false)
                      {
                          dbContext.Requirements.Remove(siblingEntity);
                          SetRequirementState(entity.FatherRequirementId.Value, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"));
                      }
                }
                else
                  SetRequirementState(entity.FatherRequirementId.Value, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"));
  
            }

            // The entity itself is always removed. Sibling and entity are deleted in the same
            // SaveChanges call.
            dbContext.Requirements.Remove(entity);
            var value = dbContext.SaveChanges();

            if (createdContext)
                dbContext.Dispose();

            // Any positive count counts as success, because the sibling's removal can add a second
            // affected row.
            return value > 0 ? true : false;
        }

        public override Requirement Duplicate(ErpDatabaseContainer dbContext)
        {
            return this.Duplicate(this.Entity.Id, dbContext);
        }

        public override Requirement Duplicate(Requirement entity, ErpDatabaseContainer dbContext = null)
        {
            return this.Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Builds an unsaved copy and does not write anything.
        /// </summary>
        public override Requirement Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            if (dbContext == null)
            {
                // Runs the same method again with a context of its own. The copy is untracked, so
                // it stays usable after that context is disposed.
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return this.Duplicate(id, ownContext);
            }

            var entity = dbContext.Requirements.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            // Id 0 makes a later Save insert a new row. The copy is reassigned to the current
            // session user, or 0 when there is no session, and restarts at RequestMade with no
            // granting user.
            entity.Id = 0;
            entity.ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 0;
            entity.GrantingUserId = null;
            entity.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            return entity;
        }

        /// <summary>
        /// Validators are created on first use only, so validators assigned earlier are kept before
        /// the base validation runs.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new RequirementValidator();
            if (WarningValidator == null)
                WarningValidator = new RequirementWarningValidator();

            return base.Validate();
        }
  
    }
}
