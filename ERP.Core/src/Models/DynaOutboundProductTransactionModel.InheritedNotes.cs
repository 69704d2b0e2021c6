/*
 * Collects the notes a product transaction inherits from the records it points to: supplier,
 * customer, holder deposit, deposit, destination, plant and trip. Each record whose id is set adds
 * one block. The block keeps the linking rules whose NoteUsage.EntityName matches that record type
 * and takes their usage ids. It then loads from dbContext the notes that are not deleted, carry
 * one of those usage ids and belong to that record. The results are appended in a fixed order, and
 * repeats are not removed.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Product transaction model for dyna outbound product transactions.
    /// </summary>
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Parses the inherited notes.
        /// </summary>
        /// <param name="noteUsageLinkingRules">The note usage linking rules.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>
        /// An inherited note list.
        /// </returns>
        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            // Stays empty, and is returned empty, when none of the referenced ids is set.
            var inheritedNotes = new List<Note>();

            //Inherits supplier's notes.
            if (!base.Entity.SupplierId.IsNullOrZero())
            {
                // Only rules tagged with the entity name "Supplier" apply, so supplier notes under
                // other usages are not inherited.
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Supplier)).Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.SupplierId)).ToList();
            }

            //Inherits customer's notes.
            if (!base.Entity.CustomerId.IsNullOrZero())
            {
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Customer)).Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.CustomerId)).ToList();
            }

            //Inherits holder deposit's notes.
            if (!base.Entity.HolderDepositId.IsNullOrZero())
            {
                // Holder deposit and deposit both match on the Deposit usage, so if both ids point
                // at the same deposit, its notes are added twice.
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Deposit)).Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.HolderDepositId)).ToList();
            }

            //Inherits deposit's notes.
            if (!((int?)base.Entity.DepositId).IsNullOrZero())
            {
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Deposit)).Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.DepositId)).ToList();
            }

            //Inherits destination's notes.
            if (!base.Entity.DestinationId.IsNullOrZero())
            {
                // FirstOrDefault over an int projection gives 0, not null, when no row matches.
                // For example, destination 7 with no row for this customer yields 0.
                int? customerDestinationId = dbContext.CustomersDestinations.Where(x => x.CustomerId == Entity.CustomerId && x.DestinationId == Entity.DestinationId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

                // A result of 0 falls back to any non-deleted customer-destination row for the
                // same destination, whichever customer it belongs to.
                if (customerDestinationId.IsNullOrZero())
                {
                    customerDestinationId = dbContext.CustomersDestinations.Where(x => x.DestinationId == Entity.DestinationId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }

                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(CustomerDestination)).Select(x => x.NoteUsageId).ToList();
                // If the fallback also finds nothing, Value is 0, and the query looks for notes
                // whose TableRecordId is 0.
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == customerDestinationId.Value)).ToList();
            }

            //Inherits plant's notes.
            if (!base.Entity.PlantId.IsNullOrZero())
            {
                // Looks up the supplier-plant row the same way as the destination: first by
                // supplier and plant together, giving 0 when nothing matches.
                int? supplierPlantId = dbContext.SuppliersPlants.Where(x => x.SupplierId == Entity.SupplierId && x.PlantId == Entity.PlantId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

                if (supplierPlantId.IsNullOrZero())
                {
                    // Falls back to any supplier's non-deleted row for this plant.
                    supplierPlantId = dbContext.SuppliersPlants.Where(x => x.PlantId == Entity.PlantId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }

                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(SupplierPlant)).Select(x => x.NoteUsageId).ToList();
                // Notes are keyed to the supplier-plant row id, not to PlantId itself.
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == supplierPlantId.Value)).ToList();
            }

            //Inherits trip's notes.
            if (!base.Entity.TripId.IsNullOrZero())
            {
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Trip)).Select(x => x.NoteUsageId).ToList();
                inheritedNotes = inheritedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.TripId)).ToList();
            }

            // Order follows the blocks above: supplier, customer, holder deposit, deposit,
            // destination, plant, trip.
            return inheritedNotes;
        }
    }
}
