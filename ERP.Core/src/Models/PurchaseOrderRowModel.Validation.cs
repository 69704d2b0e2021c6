/*
 * Adds validation and note inheritance to a purchase order row. Validate installs an error
 * validator and a warning validator the first time it runs, then defers to the base validation.
 * ParseInheritedNotes collects non-deleted notes from the records the row points at: its product;
 * the BOM and BOM component found through the product or, failing that, through the requirement;
 * the requirement itself; and the production order row. Each lookup is limited to the note usages
 * whose linking rule names that entity.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class PurchaseOrderRowModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        #region Methods
        /// <summary>
        /// Validators are created only when none is set, so a validator assigned earlier by other
        /// code is kept rather than replaced on each call.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PurchaseOrderRowValidator();
            if (base.WarningValidator == null)
                base.WarningValidator = new PurchaseOrderRowWarningValidator();

            return base.Validate();
        }
        /// <summary>
        /// Results are appended in a fixed order (product, BOM, BOM component, requirement,
        /// production order row) with no deduplication. Every query is materialised with ToList
        /// against dbContext, so the context has to stay open for the whole call.
        /// </summary>
        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var inheritedNotes = new List<Note>();

            if (!((int?)Entity.ProductId).IsNullOrZero())
            {
                // Only usages whose linking rule names the Product entity count here. If no rule
                // names it, the code list is empty, Contains matches nothing and no product notes
                // are added.
                var productNoteUsageCodes = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Product").Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes
                                    .Concat(dbContext.Notes.Where(x => productNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.ProductId).ToList())
                                        .ToList();
            }

            if (!((int?)Entity.ProductId).IsNullOrZero())
            {
                var bomNoteUsageCodes = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Bom").Select(x => x.NoteUsageId).ToList();
                var bomComponentNoteUsageCodes = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "BomComponent").Select(x => x.NoteUsageId).ToList();
                // Only the first non-deleted BOM component holding this product is used, with no
                // ordering, so a product found in several BOMs contributes notes from just one of
                // them.
                var bomComponent = dbContext.BomComponents.Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId).FirstOrDefault();
                if (bomComponent != null)
                {
                    inheritedNotes = inheritedNotes
                                        .Concat(dbContext.Notes.Where(x => bomNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomComponent.BomId).ToList())
                                            .ToList();
                    inheritedNotes = inheritedNotes
                                        .Concat(dbContext.Notes.Where(x => bomComponentNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomComponent.Id).ToList())
                                            .ToList();
                }
                else if(!Entity.RequirementId.IsNullOrZero())
                {
                    // When the product sits in no BOM, the id returned by
                    // RequirementModel._getOriginalRequirementProductId for the requirement is
                    // matched against BomComponent.ProductId, and that component's BOM and
                    // component notes are used instead.
                    var productId = RequirementModel._getOriginalRequirementProductId((int)Entity.RequirementId, dbContext);
                    bomComponent = dbContext.BomComponents.Where(x => !x.IsDeleted && x.ProductId == productId).FirstOrDefault();
                    
                    if (bomComponent != null)
                    {
                        inheritedNotes = inheritedNotes
                                            .Concat(dbContext.Notes.Where(x => bomNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomComponent.BomId).ToList())
                                                .ToList();
                        inheritedNotes = inheritedNotes
                                            .Concat(dbContext.Notes.Where(x => bomComponentNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomComponent.Id).ToList())
                                                .ToList();
                    }    
                }
            }

            // This runs independently of the product block above, so a row with both a product and
            // a requirement gets notes from both sources.
            if (!Entity.RequirementId.IsNullOrZero())
            {
                var requirementNoteUsageCodes = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Requirement").Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes
                                    .Concat(dbContext.Notes.Where(x => requirementNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.RequirementId).ToList())
                                        .ToList();
            }

            // Production order row notes are appended last and are filtered by that entity's own
            // usage codes.
            if (!Entity.ProductionOrderRowId.IsNullOrZero())
            {
                var productionOrderRowNoteUsageCodes = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "ProductionOrderRow").Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes
                                    .Concat(dbContext.Notes.Where(x => productionOrderRowNoteUsageCodes.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.ProductionOrderRowId).ToList())
                                        .ToList();
            }

            // The result is an empty list, not null, when no id is set or no note matches.
            return inheritedNotes;
        }
        #endregion Methods
    }
}
