/*
 * Builds and manages product transaction rows. A static builder creates a row from a sales order
 * row, picking its quantity and price by the advance invoice type. Report properties lazily load
 * the product with its group and material, then derive width, height, square metres, kilograms and
 * a cost centre label from it. Delete first reverts every pending change in the shared
 * App.DatabaseContext, soft-deletes the row's notes, then marks the row and its pallet links
 * deleted according to the transaction kind before saving. The fetch methods open their own
 * short-lived context and return untracked entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Converters;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using MongoDB.Bson;
using MongoDB.Driver;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns an unsaved row bound to productTransaction that copies product data and the
        /// sales order row's discounts, unit and VAT. Quantity and price depend on the advance
        /// invoice type. The caller must attach and save the row.
        /// </summary>
        public static ProductTransactionRow BuildThirdPartyLoadProductTransactionRowFromSalesOrderRow(ProductTransaction productTransaction, SalesOrderRowModel salesOrderRowModel, ErpDatabaseContainer dbContext)
        {
            // First throws if the product is missing or soft-deleted, so no row is built for such
            // a sales order row.
            Product product = dbContext.Products.First(x => x.Id == salesOrderRowModel.Entity.ProductId && !x.IsDeleted);
            // All three measure units take the sales order row's unit, which is why the same
            // quantity and price can later fill the main, alternative and invoice fields
            // unchanged.
            ProductTransactionRow thirdPartyLoadProductTransactionRow = new ProductTransactionRow
            {
                ProductTransaction = productTransaction,
                IsClosed = false,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Dimension1 = product.Dimension1 ?? 0m,
                Dimension2 = product.Dimension2 ?? 0m,
                Dimension3 = product.Dimension3 ?? 0m,
                MainMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                AlternativeMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                InvoiceMeasureUnitId = salesOrderRowModel.Entity.MeasureUnitId,
                UdcNumber = 0,
                Discount1 = salesOrderRowModel.Entity.Discount1,
                Discount2 = salesOrderRowModel.Entity.Discount2,
                ValuePerUnitDiscount = salesOrderRowModel.Entity.PriceDiscount,
                Grammage = product.Grammage,
                IsDeleted = false,
                ProductCategoryId = product.ProductCategoryId,
                IsPalletMovement = false,
                CreationDate = DateTime.Now,
                ProductionOrderRowId = dbContext.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRowModel.Entity.RowNumber
                                                                            && x.ProductionOrderId == salesOrderRowModel.Entity.SalesOrderId
                                                                            && !x.IsDeleted)
                                                                    .FirstOrDefault()?
                                                                    .Id,
                ConaiPriceDate = DateTime.Now.Date,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight,
                VatId = product.VatId,
            };

            // Quantity and price are chosen by advance invoice type; any type not matched below
            // falls through to the sales order row's own quantity and price.
            decimal quantity = 0;
            decimal price = 0;
            if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId)
            {
                // On-production advance: stock still held in quality deposits is held back, e.g.
                // 1000 produced minus 150 in quality gives 850.
                quantity = salesOrderRowModel.ProducedQuantityFromFunction - salesOrderRowModel.QualityDepositsStockQuantity;
                price = salesOrderRowModel.Entity.Price;
            }
            else if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId)
            {
                // Subcontractor quantity less what was already advance-invoiced, e.g. 500 minus
                // 200 gives 300.
                quantity = salesOrderRowModel.SubcontractorQuantityFromFunction - salesOrderRowModel.AdvaceInvoicedQuantity;
                // The sales price lookup reads the partly built row, so ProductTransaction and
                // ProductId must already be set on it at this point.
                price = TrayAssemblyHelper.GetSalesPrice(dbContext, thirdPartyLoadProductTransactionRow);
            }
            else if (salesOrderRowModel.Entity.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId)
            {
                // Same quantity rule as the assembled case; only the price differs.
                quantity = salesOrderRowModel.SubcontractorQuantityFromFunction - salesOrderRowModel.AdvaceInvoicedQuantity;
                decimal salesPrice = TrayAssemblyHelper.GetSalesPrice(dbContext, thirdPartyLoadProductTransactionRow);

                // The not-assembled price is the sales price minus the subcontractor's assembly
                // price, e.g. 2.50 minus 0.40 gives 2.10. The lookup is dated by IssueDate, or by
                // DocumentDate when IssueDate is null.
                price = salesPrice - TrayAssemblyHelper.GetAssemblyPrice(dbContext,
                                                                         salesOrderRowModel.SubcontractorSupplierId,
                                                                         thirdPartyLoadProductTransactionRow.ProductTransaction.CustomerId,
                                                                         product.Code,
                                                                         thirdPartyLoadProductTransactionRow.ProductTransaction.IssueDate ?? thirdPartyLoadProductTransactionRow.ProductTransaction.DocumentDate,
                                                                         true);
            }
            else
            {
                // Any other advance type copies the sales order row's quantity and price as they
                // are.
                quantity = salesOrderRowModel.Entity.Quantity;
                price = salesOrderRowModel.Entity.Price;
            }

            // One quantity fills the main, alternative and invoice fields, matching the single
            // unit set on all three above.
            thirdPartyLoadProductTransactionRow.MainQuantity = quantity;
            thirdPartyLoadProductTransactionRow.AlternativeQuantity = quantity;
            thirdPartyLoadProductTransactionRow.InvoiceQuantity = quantity;

            // The invoice value per unit is set equal to the computed price, in line with the
            // single unit.
            thirdPartyLoadProductTransactionRow.ValuePerUnit = price;
            thirdPartyLoadProductTransactionRow.InvoiceValuePerUnit = price;

            return thirdPartyLoadProductTransactionRow;
        }

        /// <summary>
        /// The product model is built on first access and cached in _reportProductModel, so later
        /// reads reuse it without touching the database again.
        /// </summary>
        public ProductModel ReportProductModel
        {
            get
            {
                if (_reportProductModel == null)
                {
                    using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A Product already on the entity is reused as it is; only a missing one
                        // is loaded here.
                        if (Entity.Product == null)
                        {
                            // ProductGroup.Material is included because the width, height and
                            // quantity properties below read ProductTypeId through it.
                            Entity.Product = dc.Products.Include(nameof(Product.ProductGroup) + '.' + nameof(ProductGroup.Material))
                                                    .Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                        }
                        // The context is disposed after this block, so navigations not loaded
                        // above cannot be lazily read later.
                        _reportProductModel = new ProductModel(Entity.Product);
                    }
                }
                return _reportProductModel;
            }
        }

        /// <summary>
        /// Paper rolls report a width of 0; their Dimension1 is reported as height instead.
        /// </summary>
        public decimal ProductWidth
        {
            get
            {
                if (ReportProductModel.Entity.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
                {
                    return 0;
                }
                return Entity.Dimension1;
            }
        }

        public decimal ProductLength
        {
            get
            {
                // Length always comes from Dimension2, whatever the product type.
                return Entity.Dimension2;
            }
        }

        public decimal ProductHeight
        {
            get
            {
                // For paper rolls, Dimension1 is reported as the height instead of the width.
                if (ReportProductModel.Entity.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
                {
                    return Entity.Dimension1;
                }
                return Entity.Dimension3;
            }
        }

        /// <summary>
        /// Builds a label from the cost centre's code and description joined by " - ". It returns
        /// an empty string when no cost centre id is set.
        /// </summary>
        public string CostCenterFullName
        {
            get
            {
                if (!Entity.CostCenterId.IsNullOrZero())
                {
                    // Opens a separate short-lived context on each read, so every call hits the
                    // database.
                    using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        CostCenter cc = dc.CostCenters.Where(x => x.Id == Entity.CostCenterId).FirstOrDefault();
                        return $"{cc.Code} - {cc.Description}";
                    }
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Square-metre quantity of the row, computed two ways depending on the product type.
        /// </summary>
        public decimal MQQuantity
        {
            get
            {
                // Finished goods that have a BomDetail take their area per unit from the BOM for
                // this product.
                if (ReportProductModel.Entity.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood && BomDetail != null)
                {
                    decimal m2Unit = BomModel.GetM2UnitFromProduct(Entity.ProductId);
                    return Entity.MainQuantity * m2Unit;
                }
                // Otherwise the area per unit is Dimension1 times Dimension2 divided by 1,000,000,
                // rounded to four places. For example, 1000 and 2000 give 2, and 10 units give 20.
                // Missing dimensions count as 0.
                return Entity.MainQuantity * Math.Round((ReportProductModel.Entity.Dimension1.GetValueOrDefault() * ReportProductModel.Entity.Dimension2.GetValueOrDefault() / 1000000), 4);
            }
        }

        /// <summary>
        /// Weight quantity: finished goods use ConaiWeight divided by 1000 per unit, and paper
        /// rolls return MainQuantity unchanged.
        /// </summary>
        public decimal KGQuantity
        {
            get
            {
                if (ReportProductModel.Entity.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                {
                    return Entity.MainQuantity * (ReportProductModel.Entity.ConaiWeight.GetValueOrDefault() / 1000);
                }
                else if (ReportProductModel.Entity.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
                {
                    return Entity.MainQuantity;
                }
                // Other types use area times grammage divided by 1000, e.g. 10 units with an area
                // of 2 and a grammage of 300 give 10 × 2 × 300 / 1000 = 6.
                return Entity.MainQuantity * Math.Round((ReportProductModel.Entity.Dimension1.GetValueOrDefault() * ReportProductModel.Entity.Dimension2.GetValueOrDefault() / 1000000), 4) * (decimal)ReportProductModel.Entity.Grammage.GetValueOrDefault() / 1000;
            }
        }

        /// <summary>
        /// View-state flags, all true by default.
        /// </summary>
        private bool _isPalletsListVisible { get; set; } = true;
        private bool _isPalletsListIconsModeSelected { get; set; } = true;
        public bool AssignDepositLocationId { get; set; } = true;
        public bool RefreshTransformationModeId { get; set; } = true;

        private bool _isMainQuantityAutoUpdated { get; set; } = true;
        private bool _isDepositLocationAvailable = true;

        public string DialogHostIdentifier = "";
        private bool _isSalesOrderReadOnly = true;
        private bool _isSalesOrderVisible = true;
        private bool _isPurchaseOrderReadOnly = true;
        private bool _isPurchaseOrderVisible = true;

        public bool ShouldReload { get; set; } = true;

        /// <summary>
        /// These ids come from app settings when each instance is created, so a settings change
        /// affects only models built afterwards.
        /// </summary>
        private int SubcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
        private int SubcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");
        private int SubcontractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");
        private int _inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
        private int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
        private int _transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
        private int _subcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
        private int _subcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");
        private int _subcontractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

        /// <summary>
        /// Deposit type ids from app settings, exposed so callers can compare a deposit's type with
        /// them.
        /// </summary>
        public int depositInternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
        public int depositExternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
        public int depositQualityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
        public int depositSubcontractorWorkTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:SubcontractorWork");

        /// <summary>
        /// Visibility flags for stock value figures, all true by default.
        /// </summary>
        private bool _shouldSeeStartingStockValueExistence = true;
        private bool _shouldSeeLoadValue = true;
        private bool _shouldSeeUnloadValue = true;
        private bool _shouldSeeCurrentStockValueExistence = true;

        public ProductTransactionRowModel() : base() { }

        public ProductTransactionRowModel(int productTransactionRowId, ErpDatabaseContainer dbContext) : base(productTransactionRowId, dbContext) { }

        public ProductTransactionRowModel(int productTransactionRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(productTransactionRowId, dbContext, includes) { }

        /// <summary>
        /// A null entity is replaced by a new, empty row. The alternative value per unit is then
        /// aligned right away from whatever values the entity has.
        /// </summary>
        public ProductTransactionRowModel(ProductTransactionRow entity = null) : base(entity ?? new ProductTransactionRow())
        {
            UpdateInvoiceValuePerUnitAligned();
        }

        /// <summary>
        /// Derives AlternativeValuePerUnit from the units. With no invoice unit, or on an existing
        /// row whose invoice unit is the main one, it scales ValuePerUnit by main over alternative
        /// quantity: 5 × 100 / 50 = 10. A zero alternative quantity yields 0 instead of dividing.
        /// </summary>
        public void UpdateInvoiceValuePerUnitAligned()
        {
            if (Entity.InvoiceMeasureUnitId.IsNullOrZero())
            {
                AlternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? 0 : (Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity;
            }
            // New rows that already have an invoice unit are left unchanged here.
            if (!Entity.InvoiceMeasureUnitId.IsNullOrZero() && !Entity.IsNew)
            {
                if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    AlternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? 0 : (Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity;
                }
                else if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    // When invoicing in the alternative unit, the invoice value per unit is
                    // already in that unit and is copied directly.
                    AlternativeValuePerUnit = Entity.InvoiceValuePerUnit;
                }
            }
        }

        #region CrudMethodsSection

        /// <summary>
        /// Delegates to the id overload. Pending changes in App.DatabaseContext are still reverted
        /// even when another context is passed.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Marks the row deleted, adjusts its pallets and reopens its linked order row, then saves.
        /// It returns true whenever no exception is thrown.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Every unsaved change in App.DatabaseContext is discarded, not only this row's. Added
            // entries are detached, deleted ones restored, and modified ones reset to their
            // original values. This way the SaveChanges below persists only the deletion marks
            // made after this point.
            var result = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();
            foreach (var item in result)
            {
                switch (item.State)
                {
                    case System.Data.Entity.EntityState.Added:
                        item.State = System.Data.Entity.EntityState.Detached;
                        break;

                    case System.Data.Entity.EntityState.Deleted:
                        item.State = System.Data.Entity.EntityState.Unchanged;
                        break;

                    case System.Data.Entity.EntityState.Modified:
                        item.CurrentValues.SetValues(item.OriginalValues);
                        item.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                }
            }

            // Notes are matched by this model's table entity name and the row id, and are
            // soft-deleted rather than removed.
            foreach (var note in App.DatabaseContext.Notes.Where<Note>(x => x.NoteUsage.EntityName == this.Table.EntityName && x.TableRecordId == this.Entity.Id))
            {
                note.IsDeleted = true;
            }
            // Inbound rows delete their pallets. A closed row tied to a purchase order row reopens
            // it; First throws if that row is missing.
            if (IsInbound)
            {
                DeleteLoadCase();
                if (Entity.IsClosed && !Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == (Entity.PurchaseOrderRowId ?? 0)).IsClosed = false;
                }
            }
            else if (IsOutbound)
            {
                // Outbound transfers return pallets to the source deposit; other outbound rows
                // just release their pallets.
                if (IsTransfer)
                {
                    DeleteTransferCase();
                }
                else
                {
                    DeleteUnloadCase();
                    // A closed outbound row reopens the sales order row reached through its
                    // delivery.
                    if (Entity.IsClosed && !Entity.DeliveryId.IsNullOrZero())
                    {
                        App.DatabaseContext.Deliveries.First(x => x.Id == (Entity.DeliveryId ?? 0)).SalesOrderRow.IsClosed = false;
                    }
                }
            }
            else if (IsTransformation)
            {
                // The transformation mode ids are read from settings on each call; a mode matching
                // neither id marks nothing deleted.
                if (TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
                {
                    DeleteLoadCase();
                }
                else if (TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload"))
                {
                    DeleteUnloadCase();
                }
            }
            (dbContext ?? App.DatabaseContext).SaveChanges();
            // The notes and the reopened order rows were changed through App.DatabaseContext, so
            // it is saved as well when the caller's context is a different one.
            if (dbContext != null && dbContext != App.DatabaseContext)
            {
                App.DatabaseContext.SaveChanges();
            }

            if (IsInbound)
            {
                // Inbound order sheets are rewritten only after the deletion is saved, so they are
                // built from the saved state.
                WriteOrderSheets(Entity, App.DatabaseContext);
            }
            return true;
        }

        /// <summary>
        /// Load case: the pallets this row created are soft-deleted together with their links to
        /// the row.
        /// </summary>
        public void DeleteLoadCase()
        {
            foreach (var ppall in Entity.ProductTransactionRowPallets)
            {
                ppall.Pallet.IsDeleted = true;
                ppall.IsDeleted = true;
            }
            Entity.IsDeleted = true;
        }

        /// <summary>
        /// Unload case: each pallet is kept but detached from this outbound row and marked not
        /// downloaded, so it counts as available stock again.
        /// </summary>
        public void DeleteUnloadCase()
        {
            foreach (var ppall in Entity.ProductTransactionRowPallets)
            {
                ppall.Pallet.OutboundProductTransactionRow = null;
                ppall.Pallet.OutboundProductTransactionRowId = null;
                ppall.Pallet.HasBeenDownloaded = false;
                ppall.IsDeleted = true;
            }
            Entity.IsDeleted = true;
        }

        /// <summary>
        /// Transfer case: each pallet still linked is moved back into the source deposit, to its
        /// default inbound location or, when none is set, to its first non-deleted location.
        /// </summary>
        public void DeleteTransferCase()
        {
            using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Read without tracking, since the deposit only supplies ids; First throws if the
                // deposit is missing.
                var sourceDeposit = dc.Deposits.Where(x => x.Id == Entity.ProductTransaction.DepositId).AsNoTracking().First();
                foreach (var ppall in Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                {
                    ppall.IsDeleted = true;
                    ppall.Pallet.HasBeenDownloaded = false;
                    ppall.Pallet.OutboundProductTransactionRowId = null;
                    // First throws when the deposit has no default inbound location and no
                    // non-deleted location either.
                    ppall.Pallet.DepositLocationId = sourceDeposit.DefaultInboundLocationId.IsNullOrZero() ? dc.DepositLocations.Where(x => !x.IsDeleted && x.DepositId == sourceDeposit.Id).AsNoTracking().First().Id : sourceDeposit.DefaultInboundLocationId ?? 0;
                }
            }
            Entity.IsDeleted = true;
        }

        /// <summary>
        /// Loads one row by id with the given include paths, untracked and from its own context, or
        /// returns null when no row matches.
        /// </summary>
        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;
                if (defaultIncludes != null)
                {
                    foreach (var includedTable in defaultIncludes)
                        query = query.Include(includedTable);
                }
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The results are materialised with ToList before the context is disposed at the end of
        /// the using block, so enumerating them later needs no open connection.
        /// </summary>
        public override IEnumerable<ProductTransactionRow> GetEntities(Expression<Func<ProductTransactionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;
                if (defaultIncludes != null)
                {
                    foreach (var includedTable in defaultIncludes)
                        query = query.Include(includedTable);
                }
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// The validator is created on first use and kept, then the base class runs it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new ProductTransactionRowValidator();
            }
            return base.Validate();
        }
        #endregion
    }
}
