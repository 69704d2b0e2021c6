/*
 * Deletes the requirements attached to production order rows, soft-deletes their reservation rows,
 * reports whether such a deletion is blocked, and turns selected requirements into purchase order
 * rows. Each clearing and checking method opens its own database context with lazy loading off.
 * Because of that, it eagerly includes the product, group and material it needs, then loads the
 * non-deleted requirements of the given rows. The clearing methods refuse to delete anything while
 * an accepted requirement of a listed material type exists, and the checking methods test that
 * same kind of condition without changing data. Queueing instead works inside the caller's context
 * and saves after each requirement.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Migrations;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns false when an accepted requirement of any of the seven listed product types
        /// exists, or when any exception occurs; otherwise deletes and returns true. With
        /// overrideEditedRequirements false, requirements in the edited status are left untouched.
        /// </summary>
        public static bool ClearRequirements(List<ProductionOrderRow> productionOrderRows, bool overrideEditedRequirements = true)
        {
            try
            {
                // A null list throws here, and the catch below turns that into false.
                var productionOrderRowIds = productionOrderRows.Select(x => x.Id).ToList();

                using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off, so the material chain read later must come from the
                    // Include calls below, not from on-demand loading.
                    dataContext.Configuration.LazyLoadingEnabled = false;

                    // Both status ids are read from settings rather than fixed in code, so they
                    // must match the status values stored in the database.
                    var acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                    var requestEdited = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestEdited");

                    var cci = ProductGroupProductTypes.CorrugatedSheet;
                    var semifinishedSheetsId = ProductGroupProductTypes.SemifinishedSheets;
                    var semifinishedPrintedSheetsId = ProductGroupProductTypes.SemifinishedPrintedSheets;
                    var sipi = ProductGroupProductTypes.SemifinishedPieces;
                    var psi = ProductGroupProductTypes.PairedSemifinished;
                    var finishedGoodId = ProductGroupProductTypes.FinishedGood;
                    var fci = ProductGroupProductTypes.FoldingCarton;

                    // Product types whose accepted requirements block the whole clear. The raw
                    // variants below check only the corrugated sheet and folding carton types.
                    var materialIds = new List<int>() { cci, semifinishedSheetsId, semifinishedPrintedSheetsId, sipi, psi, finishedGoodId, fci };

                    // The Contains call on the id list becomes a set filter in the query. An empty
                    // list matches nothing, so the method returns true without saving.
                    var requirements = dataContext.Requirements.Include("Product")
                                       .Include("Product.ProductGroup")
                                       .Include("Product.ProductGroup.Material")
                                       .Where(x => x.ProductionOrderRowId != null && productionOrderRowIds.Contains(x.ProductionOrderRowId.Value) && !x.IsDeleted).ToList();

                    if (requirements.Count > 0)
                    {
                        // The check runs before any deletion, so one accepted requirement of a
                        // listed type leaves every requirement of every given row in place.
                        if (requirements.Any(x => x.StatusId == acceptedRequest && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)))
                        {
                            return false;
                        }
                        foreach (var requirement in requirements)
                        {
                            // Equivalent to "not edited, or override allowed". For example, an
                            // edited requirement with overrideEditedRequirements false is skipped,
                            // while one with any other status is always deleted.
                            if (requirement.StatusId != requestEdited || (requirement.StatusId == requestEdited && overrideEditedRequirements))
                            {
                                // Reservation rows are matched by production order row and
                                // product, not by requirement id. Each reservation's full row list
                                // is included for the emptiness test below.
                                var requirementReservationRows = dataContext.ReservationRows
                                    .Include("Reservation")
                                    .Include("Reservation.ReservationRows")
                                .Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId).ToList();
                                foreach (var rr in requirementReservationRows)
                                {
                                    rr.IsDeleted = true;
                                    // The included list contains rr itself and its siblings. If a
                                    // reservation has rows A and B that both match, the
                                    // reservation survives after A is marked and is flagged
                                    // deleted once B is marked, because no live row remains.
                                    if (!rr.Reservation.ReservationRows.Any(x => !x.IsDeleted))
                                    {
                                        rr.Reservation.IsDeleted = true;
                                    }
                                }
                                // Requirements are removed outright, while reservation rows and
                                // reservations are only flagged IsDeleted.
                                dataContext.Requirements.Remove(requirement);
                            }
                        }
                        // All removals and flags from the loop are written in this single save.
                        dataContext.SaveChanges();
                        return true;
                    }
                    // No requirements for the given rows counts as a successful clear.
                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, including one from SaveChanges, is reported only as false; the
                // exception itself is dropped.
                return false;
            }
        }

        /// <summary>
        /// Read-only counterpart of ClearRequirements with overrideEditedRequirements false. It
        /// returns true only when some requirement of the given rows is in the edited status and
        /// has one of the seven listed product types. Errors also yield false.
        /// </summary>
        public static bool HasEditedRequirements(List<int> productionOrderRowIds)
        {
            try
            {
                using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dataContext.Configuration.LazyLoadingEnabled = false;

                    var editedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestEdited");

                    var cci = ProductGroupProductTypes.CorrugatedSheet;
                    var semifinishedSheetsId = ProductGroupProductTypes.SemifinishedSheets;
                    var semifinishedPrintedSheetsId = ProductGroupProductTypes.SemifinishedPrintedSheets;
                    var sipi = ProductGroupProductTypes.SemifinishedPieces;
                    var psi = ProductGroupProductTypes.PairedSemifinished;
                    var finishedGoodId = ProductGroupProductTypes.FinishedGood;
                    var fci = ProductGroupProductTypes.FoldingCarton;

                    var materialIds = new List<int>() { cci, semifinishedSheetsId, semifinishedPrintedSheetsId, sipi, psi, finishedGoodId, fci };

                    var requirements = dataContext.Requirements.Include("Product")
                       .Include("Product.ProductGroup")
                       .Include("Product.ProductGroup.Material")
                       .Where(x => x.ProductionOrderRowId != null && productionOrderRowIds.Contains(x.ProductionOrderRowId.Value) && !x.IsDeleted).ToList();

                    if (requirements.Count > 0)
                    {
                        // Only edited requirements of listed types count, so edited requirements
                        // of other product types still give false.
                        if (requirements.Any(x => x.StatusId == editedRequest && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)))
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when ClearRawRequirements would pass its accepted-requirement guard for the
        /// row: no accepted requirement of corrugated sheet or folding carton type exists. It has
        /// no catch, so database or settings errors reach the caller.
        /// </summary>
        public static bool CanClearRawRequirements(int productionOrderRowId)
        {
            using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dataContext.Configuration.LazyLoadingEnabled = false;
                var acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                var cci = ProductGroupProductTypes.CorrugatedSheet;
                var fci = ProductGroupProductTypes.FoldingCarton;
                var materialIds = new List<int>() { cci, fci };
                // The single include path also loads Product and ProductGroup along the way, which
                // the Any test below relies on.
                var requirements = dataContext.Requirements.Include("Product.ProductGroup.Material")
                   .Where(x => x.ProductionOrderRowId != null && !x.IsDeleted && x.ProductionOrderRowId.Value == productionOrderRowId).ToList();
                if (requirements.Count > 0)
                {
                    if (requirements.Any(x => x.StatusId == acceptedRequest && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)))
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
        }

        /// <summary>
        /// Like ClearRequirements for one row, but only corrugated sheet and folding carton
        /// accepted requirements block it, and edited requirements are always kept.
        /// </summary>
        public static bool ClearRawRequirements(int productionOrderRowId)
        {
            try
            {
                using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dataContext.Configuration.LazyLoadingEnabled = false;

                    var acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                    var requestEdited = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestEdited");

                    var cci = ProductGroupProductTypes.CorrugatedSheet;
                    var fci = ProductGroupProductTypes.FoldingCarton;
                    var materialIds = new List<int>() { cci, fci };
                    var requirements = dataContext.Requirements.Include("Product.ProductGroup.Material")
                        .Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRowId.Value == productionOrderRowId && !x.IsDeleted).ToList();
                    if (requirements.Count > 0)
                    {
                        if (requirements.Any(x => x.StatusId == acceptedRequest && materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)))
                        {
                            return false;
                        }
                        foreach (var requirement in requirements)
                        {
                            // Requirements in the edited status are skipped unconditionally here;
                            // there is no override parameter.
                            if (requirement.StatusId != requestEdited)
                            {
                                var requirementReservationRows = dataContext.ReservationRows
                                    .Include("Reservation.ReservationRows")
                                    .Where(x => x.ProductionOrderRowId == requirement.ProductionOrderRowId && x.ProductId == requirement.ProductId).ToList();
                                foreach (var rr in requirementReservationRows)
                                {
                                    rr.IsDeleted = true;
                                    if (!rr.Reservation.ReservationRows.Any(x => !x.IsDeleted))
                                    {
                                        rr.Reservation.IsDeleted = true;
                                    }
                                }
                                dataContext.Requirements.Remove(requirement);
                            }
                        }
                        // Returns true even when every requirement was skipped and nothing
                        // changed.
                        dataContext.SaveChanges();
                        return true;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends one purchase order row with a single arrival for each checked requirement and
        /// sets each requirement to the accepted status. Does nothing when the order is missing or
        /// deleted. Exceptions from the First calls or from saving are not caught here.
        /// </summary>
        public static void QueueRequirementsToPurchaseOrder(int purchaseOrderId, ObservableCollection<RequirementModel> checkedModels, ErpDatabaseContainer dbContext)
        {
            var purchaseOrder = dbContext.PurchaseOrders.Include("PurchaseOrderRows")
                .FirstOrDefault(x => x.Id == purchaseOrderId && !x.IsDeleted);

            // DefaultIfEmpty(0) keeps Max from throwing on an order with no live rows. Live rows
            // numbered 1, 2 and 5 give 5, so the first new row becomes 6.
            var purchaseOrderCount = purchaseOrder == null ? 0 : purchaseOrder.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max();

            if (purchaseOrder != null)
            {
                foreach (var model in checkedModels)
                {
                    // Numbers continue from the highest live row number, in the order of
                    // checkedModels.
                    purchaseOrderCount += 1;

                    var productFinishedGoodProductTypeId = ProductGroupProductTypes.FinishedGood;
                    var product = dbContext.Products.Include("ProductGroup.Material").Where(x => x.Id == model.Entity.ProductId).First();
                    var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == model.Entity.ProductionOrderRowId).First();
                    var supplier = dbContext.Suppliers.Where(x => x.Id == purchaseOrder.SupplierId).First();
                    // Missing dimensions, grammage and values fall back to 0, and a missing
                    // delivery date falls back to today. Description2 is copied only for scored
                    // requirements or finished goods. Without a product category, both discounts
                    // are 0.
                    var purchaseOrderRow = new PurchaseOrderRow
                    {
                        PurchaseOrderId = purchaseOrder.Id,
                        PurchaseOrder = purchaseOrder,
                        RequirementId = model.Entity.Id,
                        RowNumber = purchaseOrderCount,
                        PreExpensePerUnit = model.Entity.PreExpensePerUnit,
                        ProductId = model.Entity.ProductId,
                        ProductCategoryId = product.ProductCategoryId,
                        Description1 = product.Description1,
                        Description2 = model.Entity.IsScored || product.ProductGroup.Material.ProductTypeId == productFinishedGoodProductTypeId ? product.Description2 : string.Empty,
                        Description3 = product.Description3,
                        Dimension1 = product.Dimension1 ?? 0,
                        Dimension2 = product.Dimension2 ?? 0,
					    Dimension3 = product.Dimension3 ?? 0,
                        Grammage = product.Grammage ?? 0,
                        MainQuantity = model.Entity.MainQuantity,
                        MainMeasureUnitId = model.Entity.MainMeasureUnitId.GetValueOrDefault(),
                        AlternativeQuantity = model.Entity.InvoiceQuantity,
                        AlternativeMeasureUnitId = model.Entity.InvoiceMeasureUnitId,
                        InvoiceQuantity = model.Entity.InvoiceQuantity,
                        InvoiceMeasureUnitId = model.Entity.InvoiceMeasureUnitId,
                        ValuePerUnit = model.Entity.ValuePerUnit ?? 0,
                        InvoiceValuePerUnit = model.Entity.InvoiceValuePerUnit ?? 0,
                        DeliveryDate = model.Entity.DeliveryDate ?? DateTime.Today,
					    Discount1 = product.ProductCategoryId == null ? 0M : ProductCategoryDiscountModel.GetSupplierRowDiscount1(product.ProductCategoryId.Value, supplier.Id),
                        Discount2 = product.ProductCategoryId == null ? 0M : ProductCategoryDiscountModel.GetSupplierRowDiscount2(product.ProductCategoryId.Value, supplier.Id),
                        SubcontractorWorkId = model.Entity.SubcontractorWorkId,
                        IsClosed = false,
                        PlantId = model.Entity.PlantId,
                        VatId = product.VatId,
						PurchaseReference = model.Entity.PurchaseReference,
						PurchaseReferenceRow = model.Entity.PurchaseReferenceRow,
						PurchaseReferenceDate = model.Entity.PurchaseReferenceDate
                    };

                    // Products of the cutter and cliche types are excluded from linking the new
                    // row to the production order row.
                    var allowProductionOrderRowReferencesIds = new List<int>()
                    {
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter"),
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche")
                    };

                    if (!allowProductionOrderRowReferencesIds.Contains(product.ProductGroup.Material.ProductTypeId))
                    {
                        purchaseOrderRow.ProductionOrderRowId = model.Entity.ProductionOrderRowId;
                    }

                    // The certification is copied only when the production order row has one; a
                    // non-zero supplier certification then takes precedence over the row's.
                    if (!productionOrderRow.CertificationId.IsNullOrZero())
                    {
                        purchaseOrderRow.CertificationId = supplier.CertificationId.IsNullOrZero() ? productionOrderRow.CertificationId : supplier.CertificationId;
                    }
                    // Same precedence as for the certification: the supplier's declaration wins
                    // when it is non-zero; otherwise the row's declaration is used.
                    if (!productionOrderRow.DeclarationId.IsNullOrZero())
                    {
                        purchaseOrderRow.DeclarationId = supplier.DeclarationId.IsNullOrZero() ? productionOrderRow.DeclarationId.GetValueOrDefault() : supplier.DeclarationId.GetValueOrDefault();
                    }
                    // Uses the default non-deleted delivery mode, else the first non-deleted one.
                    // With no modes at all, the id stays 0.
                    var deliveryModeId = dbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    if (deliveryModeId == 0)
                    {
                        deliveryModeId = dbContext.DeliveryModes.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }
                    // Ships the full main quantity in one arrival. Here a missing delivery date
                    // falls back to the current time rather than to today's date as on the row.
                    var arrival = new Arrival
                    {
                        Sequence = 0,
                        DeliveryModeId = deliveryModeId,
                        ShippingQuantity = model.Entity.MainQuantity,
                        ShippingDate = model.Entity.DeliveryDate ?? DateTime.Now,
                        OriginalDate = model.Entity.DeliveryDate ?? DateTime.Now
                    };

                    purchaseOrderRow.Arrivals.Add(arrival);

                    // Called with the requirement id and the current session user. It is passed
                    // neither the caller's context nor the entity below.
                    SetRequirementState(model.Entity.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"), SessionHandler.CurrentSession.UserId);

                    // AddOrUpdate from the migrations namespace attaches or inserts the model's
                    // entity in this context by its key, so the save below writes the requirement
                    // too.
                    dbContext.Set<Requirement>().AddOrUpdate(model.Entity);

                    // Adding the row to the tracked order's collection also puts the row and its
                    // arrival into the context for the next save.
                    purchaseOrder.PurchaseOrderRows.Add(purchaseOrderRow);

                    // Saving inside the loop stores each requirement's row before the next one is
                    // built. A failure partway through leaves the earlier rows saved.
                    dbContext.SaveChanges();
                }
            }
        }
    }
}
