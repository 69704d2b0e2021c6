/*
 * Exposes read-only values that a transaction row derives from its quantity, measure unit,
 * product, bill of materials and pallets, plus lazily loaded models of the records it links to.
 * The weight properties query the shared App.DatabaseContext. Most other queries open a
 * short-lived ErpDatabaseContainer with lazy loading switched off, so related records reach them
 * only through Include. Nothing here writes to the database, though GrossWeight and the
 * linked-model getters store loaded navigation records on Entity. Fetched models and the
 * reservation row are cached in backing fields after their first non-null load.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Resources;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Converts the main quantity to a weight figure: kilograms pass through, the three tonne
        /// codes are multiplied by 1000, and any other unit is multiplied by a per-unit ConaiWeight
        /// and divided by 1000. No rounding is applied, unlike GrossWeight.
        /// </summary>
        public decimal NetWeight
        {
            get
            {
                if (MainMeasureUnit.Code == "KG")
                {
                    return Entity.MainQuantity;
                }
                else if (MainMeasureUnit.Code == "T" || MainMeasureUnit.Code == "TON" || MainMeasureUnit.Code == "TN")
                {
                    return Entity.MainQuantity * 1000;
                }

                // A non-zero row ConaiWeight wins over the product's, and a missing product value
                // counts as 0. Example: 500 units at a ConaiWeight of 120 give 500 × 120 / 1000 =
                // 60.
                return Entity.MainQuantity * (Entity.ConaiWeight.HasValue && Entity.ConaiWeight.Value != 0 ? Entity.ConaiWeight.Value : Product.ConaiWeight ?? 0) / 1000;
            }
        }

        /// <summary>
        /// Adds pallet weight to the same per-unit conversion NetWeight uses and floors the sum.
        /// Example: 1000.4 KG with three row pallets of a 25-weight pallet type gives floor(1000.4
        /// + 75) = 1075.
        /// </summary>
        public decimal GrossWeight
        {
            get
            {
                // Only non-deleted pallets attached to this row are counted. The query is deferred
                // and runs only if a pallet type is found.
                IQueryable<ProductTransactionRowPallet> productTransactionRowPallets = App.DatabaseContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == Entity.Id && x.IsDeleted == false);

                // Only the product's first non-deleted BOM is considered. A product without one
                // gets a pallet weight of 0.
                Bom bom = Entity.Product.Boms.FirstOrDefault(x => !x.IsDeleted);
                decimal pallet_weight = 0;
                if (bom != null)
                {
                    // Keeps live components whose routing has a machine, sorted by routing
                    // sequence, so the last entry is the final machine step.
                    List<BomComponent> bomComponents = bom.BomComponents.Where(x => x.BomRouting != null && x.BomRouting.Machine != null && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence).ToList();
                    int pallet_type_id = 0;

                    if (bomComponents.Count > 0)
                    {
                        // The pallet type of the last routing step decides the pallet weight. A
                        // missing PalletTypeId becomes 0.
                        pallet_type_id = bomComponents.Last().BomRouting.PalletTypeId.GetValueOrDefault(0);
                    }

                    // When no component qualified, id 0 is looked up.
                    PalletType pallet_type = App.DatabaseContext.PalletTypes.Where(x => x.Id == pallet_type_id).FirstOrDefault();

                    if (pallet_type != null)
                    {
                        // Every counted pallet is assumed to have this one type's weight.
                        pallet_weight = pallet_type.PalletWeight.GetValueOrDefault(0) * productTransactionRowPallets.Count();
                    }
                }

                // Loads the measure unit onto the entity when the navigation is not populated, so
                // later reads reuse it.
                if (Entity.MainMeasureUnit == null)
                {
                    Entity.MainMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId).FirstOrDefault();
                }

                if (Entity.MainMeasureUnit.Code == "KG")
                {
                    return Math.Floor(Entity.MainQuantity + pallet_weight);
                }
                else if (Entity.MainMeasureUnit.Code == "T" || Entity.MainMeasureUnit.Code == "TON" || Entity.MainMeasureUnit.Code == "TN")
                {
                    return Math.Floor((Entity.MainQuantity * 1000) + pallet_weight);
                }
                else
                {
                    // IsNullOrZero makes a null or zero row ConaiWeight fall back to the product's
                    // value, matching NetWeight's rule.
                    if (!MathExtensions.IsNullOrZero(Entity.ConaiWeight))
                    {
                        return Math.Floor((Entity.MainQuantity * Entity.ConaiWeight.GetValueOrDefault(0) / 1000) + pallet_weight);
                    }

                    return Math.Floor((Entity.MainQuantity * Entity.Product.ConaiWeight.GetValueOrDefault(0) / 1000) + pallet_weight);
                }
            }
        }

        public int PriceDecimalsNumber
        {
            // Read from application settings on each access. It ignores currency and product,
            // unlike ParsedPriceDecimalsNumber.
            get => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Uses the parent transaction's currency when the header is loaded, otherwise the
                // default currency's id.
                int? currencyId = Entity.ProductTransaction?.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id;
                int? productId = Entity.ProductId;
                int? priceDecimalsNumber = null;
                // Passes no explicit decimals count, so the result comes from currency and product
                // alone inside GetCurrencyDecimals.
                return CurrencyModel.GetCurrencyDecimals(currencyId, productId, priceDecimalsNumber, null);
            }
        }

        /// <summary>
        /// Formats the box size as "W x L x H", taken from the product's BOM detail when one exists
        /// and from the row's own dimensions otherwise.
        /// </summary>
        public string Dimensions
        {
            get
            {
                decimal width;
                decimal length;
                decimal height;
                using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, Bom and the printing-mode combo item are available
                    // only because they are included in the query below.
                    DatabaseContext.Configuration.LazyLoadingEnabled = false;

                    // Only BOMs of Type 1 are searched, and the first matching detail is used.
                    int sheetType = 1;
                    BomDetail bomDetail = DatabaseContext.BomDetails.Include("Bom").Include("BoxSizePrintingModeIdComboBoxItem").Where(x => x.Bom.ProductId == Entity.ProductId && x.Bom.Type == sheetType).FirstOrDefault();

                    if (bomDetail != null)
                    {
                        // The printing-mode item named "Interne" selects the internal box
                        // measures. Any other mode uses the external ones.
                        if (bomDetail.BoxSizePrintingModeIdComboBoxItem.Name == "Interne")
                        {
                            width = (decimal)bomDetail.BoxInternalWidth;
                            length = (decimal)bomDetail.BoxInternalLength;
                            height = (decimal)bomDetail.BoxInternalHeight;
                        }
                        else
                        {
                            width = (decimal)bomDetail.BoxWidth;
                            length = (decimal)bomDetail.BoxLength;
                            height = (decimal)bomDetail.BoxHeight;
                        }
                    }
                    else
                    {
                        width = Entity.Dimension1;
                        length = Entity.Dimension2;
                        height = Entity.Dimension3;
                    }
                }
                
                // Parts are appended left to right, and the first zero or missing part ends the
                // string. Example: 300, 200, 150 gives "300 x 200 x 150"; 300, 0, 150 gives "300";
                // a zero width gives an empty string.
                string dimensions = string.Empty;

                if (!MathExtensions.IsNullOrZero(width)) dimensions += string.Format("{0}", width);
                else return dimensions;

                if (!MathExtensions.IsNullOrZero(length)) dimensions += string.Format(" x {0}", length);
                else return dimensions;

                if (!MathExtensions.IsNullOrZero(height)) dimensions += string.Format(" x {0}", height);

                return dimensions;
            }
        }

        /// <summary>
        /// Shows both product dimensions when at least one is non-zero, so 0 and 500 give "0 x
        /// 500". A missing product or two zeros give an empty string.
        /// </summary>
        public string ProductDimensions
        {
            get
            {
                if (Product != null)
                {
                    if (!MathExtensions.IsNullOrZero(Product.Dimension1) || !MathExtensions.IsNullOrZero(Product.Dimension2))
                    {
                        string productDimensions = string.Format("{0} x {1}", Product.Dimension1, Product.Dimension2);
                        return productDimensions;
                    }
                }

                return string.Empty;
            }
        }

        public bool IsDescriptiveProduct
        {
            get
            {
                // The descriptive type is identified by a combo-box id from settings, compared
                // with the material's ProductTypeId.
                int descriptiveProductGroupProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");

                using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    DatabaseContext.Configuration.LazyLoadingEnabled = false;
                    // Loads the product with its group and material untracked in a separate
                    // context. A product not found yields false.
                    Product product = DatabaseContext.Products.Include("ProductGroup").Include("ProductGroup.Material").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();

                    if (product != null)
                    {
                        return product.ProductGroup.Material.ProductTypeId == descriptiveProductGroupProductTypeId;
                    }
                }

                return false;
            }
        }

        public bool HasDelivery
        {
            // True whenever the row references a delivery record.
            get => Entity.DeliveryId.HasValue;
        }

        /// <summary>
        /// Returns false only when an outbound, UDC-handled row with a certification has a checked
        /// pallet whose certification differs. In every other case, including rows that skip the
        /// check, it returns true.
        /// </summary>
        public bool CertificationWarning
        {
            get
            {
                if (IsOutbound && IsUdcHandled && !MathExtensions.IsNullOrZero(Entity.CertificationId))
                {
                    using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        DatabaseContext.Configuration.LazyLoadingEnabled = false;

                        // Only checked pallets already saved (non-zero Id) in the outbound pallets
                        // list are compared.
                        List<int> palletIds = OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.IsChecked && x.Entity.Id != 0).Select(x => x.Entity.PalletId).ToList();

                        foreach (int palletId in palletIds)
                        {                           
                            // One query per pallet. First requires each listed pallet to exist,
                            // and the loop stops at the first mismatch.
                            if (DatabaseContext.Pallets.Where(x => x.Id == palletId).AsNoTracking().First().CertificationId != Entity.CertificationId)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Builds a pallet breakdown text for finished goods only. With no outbound pallets listed,
        /// it estimates pallets from the quantity and the BOM's quantity per pallet. Otherwise it
        /// summarises the actual row pallets.
        /// </summary>
        public string PalletNoteDefinition
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First requires the product to exist. MainMeasureUnit is included because
                        // its code is printed in the text.
                        Product product = DatabaseContext.Products.Include("MainMeasureUnit").Include("ProductGroup").Include("ProductGroup.Material").Where(x => x.Id == Entity.ProductId).First();

                        if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                        {
                            if (OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Count == 0)
                            {
                                // A single UDC prints the whole truncated quantity as one pallet,
                                // e.g. "Nr. 1 x 480 KG".
                                if (Entity.UdcNumber == 1)
                                {
                                    return string.Format("Nr. {0} x {1} {2}", Entity.UdcNumber, Math.Truncate(Entity.MainQuantity), product.MainMeasureUnit.Code);
                                }
                                else
                                {
                                    Bom bom = DatabaseContext.Boms.Include("BomComponents").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault();

                                    if (bom != null)
                                    {
                                        // Top-level components have no FatherBomComponentId. The
                                        // first one with a routing supplies QuantityPerPallet.
                                        BomRouting defaultBomRouting = bom.BomComponents.Where(x => !x.FatherBomComponentId.HasValue && x.BomRoutingId.HasValue).Select(x => x.BomRouting).FirstOrDefault();
                                        if (defaultBomRouting != null)
                                        {
                                            int? quantityPerPallet = defaultBomRouting.QuantityPerPallet;
                                            if (!MathExtensions.IsNullOrZero(quantityPerPallet))
                                            {
                                                // Splits the quantity into full pallets and a
                                                // remainder. Example at 300 per pallet: 900 gives
                                                // "Nr. 3 x 300 …", 1000 gives "Nr 3 x 300 … + Nr. 1
                                                // x 100 …", 200 gives "Nr. 1 x 200 …", and 0 gives
                                                // an empty string.
                                                decimal remainder = Entity.MainQuantity % quantityPerPallet.Value;
                                                if (remainder == 0)
                                                {
                                                    decimal division = Math.Truncate(Entity.MainQuantity / quantityPerPallet.Value);
                                                    if (division == 0)
                                                    {
                                                        return string.Empty;
                                                    }
                                                    else
                                                    {
                                                        return string.Format("Nr. {0} x {1} {2}", division, quantityPerPallet.Value.ToString("N0"), product.MainMeasureUnit.Code);
                                                    }
                                                }
                                                else
                                                {
                                                    // Subtracting the remainder first makes the division
                                                    // exact, so the truncation is only a safeguard.
                                                    decimal division = Math.Truncate((Entity.MainQuantity - remainder) / quantityPerPallet.Value);

                                                    if (division == 0)
                                                    {
                                                        return string.Format("Nr. 1 x {0} {1}", Math.Truncate(remainder), product.MainMeasureUnit.Code);
                                                    }
                                                    else
                                                    {
                                                        return string.Format("Nr {0} x {1} {2} + Nr. 1 x {3} {4}", division, quantityPerPallet.Value.ToString("N0"), product.MainMeasureUnit.Code, Math.Truncate(remainder).ToString("N0"), product.MainMeasureUnit.Code);
                                                    }
                                                }
                                            }                                           
                                        }
                                    }
                                }

                                // Reached when no BOM, routing or non-zero quantity per pallet is
                                // available, so no estimate is produced.
                                return string.Empty;
                            }
                            else
                            {
                                string definition = string.Empty;

                                IQueryable<ProductTransactionRowPallet> productTransactionRowPallets = DatabaseContext.ProductTransactionRowPallets.Include("Pallet").Where(x => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted);
                                // Distinct pallet quantities, largest first, each become one line
                                // with the number of pallets holding that quantity.
                                IOrderedQueryable<decimal> palletsQuantities = productTransactionRowPallets.Select(x => x.Pallet.Quantity).Distinct().OrderByDescending(x => x);

                                foreach (decimal palletQuantity in palletsQuantities)
                                {
                                    // Example: pallets of 300, 300 and 100 give "Nr 2 x 300\nNr 1
                                    // x 100\n". Each line is its own count query, and
                                    // Convert.ToInt32 rounds fractional quantities.
                                    definition += string.Format("Nr {0} x {1}\n", productTransactionRowPallets.Where(x => x.Pallet.Quantity == palletQuantity).Count(), Convert.ToInt32(palletQuantity).ToString("N0"));       
                                }

                                return definition;
                            }
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Produces the order reference block printed for a job, or an empty string when the row
        /// has no production order row or the job does not count as printing.
        /// </summary>
        public string ProductionOrderJobPrintingDescriptions
        {
            get
            {
                using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!MathExtensions.IsNullOrZero(Entity.ProductionOrderRowId))
                    {
                        bool hasPrinting = false;
                        string jobPrintingDescriptions = string.Empty;

                        // First requires both the product and the production order row to exist.
                        // Both lookups run before the transfer check.
                        Product product = DatabaseContext.Products.Include("ProductGroup").Include("ProductGroup.Material").Where(x => x.Id == Entity.ProductId).AsNoTracking().First();

                        ProductionOrderRow currentProductionOrderRow = DatabaseContext.ProductionOrderRows.Include("Order").Where(x => x.Id == Entity.ProductionOrderRowId).First();

                        // Takes the first component of any BOM that uses this product, with its
                        // sibling components, routings and machines loaded for the sequence
                        // comparison below.
                        BomComponent jobBomComponent = DatabaseContext.BomComponents.Include("Bom").Include("Bom.BomComponents").Include("Bom.BomComponents.BomRouting").Include("Bom.BomComponents.BomRouting.Machine").Where(x => x.ProductId == product.Id).FirstOrDefault();
                        if (!IsTransfer)
                        {                          
                            // For non-transfers, only these semi-finished product types can
                            // produce a description.
                            List<int> productTypesICheck = new List<int>()
                            {
                                ProductGroupProductTypes.SemifinishedSheets,
                                ProductGroupProductTypes.SemifinishedPrintedSheets,
                                ProductGroupProductTypes.SemifinishedPieces,
                                ProductGroupProductTypes.PairedSemifinished
                            };

                            if (!productTypesICheck.Contains(product.ProductGroup.Material.ProductTypeId))
                            {
                                return string.Empty;
                            }

                            if (jobBomComponent != null && jobBomComponent.BomRouting != null)
                            {
                                int notCuttingMachineMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                                // Finds the first live component in the same BOM whose machine has
                                // a cutting mode other than the NotCutting setting.
                                BomComponent printerComponent = jobBomComponent.Bom.BomComponents.Where(x => x.BomRoutingId != null && x.BomRouting.Machine.CuttingModeId != notCuttingMachineMode && !x.IsDeleted).FirstOrDefault();

                                if (printerComponent != null)
                                {
                                    // Printing applies when this product's routing step comes
                                    // before that cutting step, or when no such step exists. A
                                    // missing component or routing leaves it false.
                                    if (jobBomComponent.BomRouting.Sequence < printerComponent.BomRouting.Sequence)
                                    {
                                        hasPrinting = true;
                                    }
                                }
                                else
                                {
                                    hasPrinting = true;
                                }
                            }
                        }
                        else
                        {
                            // Transfers skip the product-type and routing checks entirely.
                            hasPrinting = true;
                        }

                        if (hasPrinting)
                        {
                            if (!IsTransfer)
                            {
                                // The reference is the document number plus the job number padded
                                // to two digits, so job 3 gives ".03".
                                jobPrintingDescriptions += App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderNumber.Label") + ": " + currentProductionOrderRow.Order.DocumentNumber + "." + currentProductionOrderRow.JobNumber.ToString("00") + "\n";

                                // Lists every live row sharing the job number in the same
                                // production order, the current row included, one product
                                // description per line.
                                List<ProductionOrderRow> productionOrderRows = DatabaseContext.ProductionOrderRows.Include("Product").Where(x => x.JobNumber == currentProductionOrderRow.JobNumber && x.ProductionOrderId == currentProductionOrderRow.ProductionOrderId && !x.IsDeleted).ToList();
                                foreach (ProductionOrderRow productionOrderRow in productionOrderRows)
                                {
                                    jobPrintingDescriptions += productionOrderRow.Product.Description1 + "\n";
                                }
                            }
                            else
                            {
                                // Transfers use the zero-based RowNumber plus one instead of the
                                // job number.
                                jobPrintingDescriptions += App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderNumber.Label") + ": " + currentProductionOrderRow.Order.DocumentNumber + "." + (currentProductionOrderRow.RowNumber + 1).ToString("00") + "\n";
                            }
                        }                       

                        return jobPrintingDescriptions;
                    }

                    return string.Empty;
                }             
            }
        }

        public bool AreThereRelatedPallets 
        { 
            get
            {
                return _areThereRelatedPallets;
            }
            // Raises the change notification so bound views refresh when the flag is set.
            set
            {
                _areThereRelatedPallets = value;
                NotifyPropertyChanged("AreThereRelatedPallets");
            }
        }

        public bool HasPurchaseOrderReference
        {
            get
            {
                // True whenever the row references a purchase order row.
                return Entity.PurchaseOrderRowId.HasValue;
            }
        }

        /// <summary>
        /// Builds the product model once and caches it. A product not already on the entity is
        /// fetched by id and stored on it.
        /// </summary>
        public ProductModel ProductModel
        {
            get
            {
                if (_productModel == null)
                {
                    if (Entity.Product == null)
                    {
                        using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Entity.Product = DatabaseContext.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                        }
                    }

                    // The model is built and cached even when the lookup returned null.
                    _productModel = new ProductModel(Entity.Product);
                }

                return _productModel;
            }
        }

        public PurchaseOrderRowModel PurchaseOrderRowModel
        {
            get
            {
                // Follows the same pattern as ProductModel: fetch on demand, store on the entity,
                // wrap once and cache.
                if (_purchaseOrderRowModel == null)
                {
                    if (Entity.PurchaseOrderRow == null)
                    {
                        using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Entity.PurchaseOrderRow = DatabaseContext.PurchaseOrderRows.Where(x => x.Id == Entity.PurchaseOrderRowId).FirstOrDefault();
                        }
                    }

                    _purchaseOrderRowModel = new PurchaseOrderRowModel(Entity.PurchaseOrderRow);
                }

                return _purchaseOrderRowModel;
            }
        }

        public ProductionOrderRowModel ProductionOrderRowModel
        {
            get
            {
                // Without a ProductionOrderRowId the field stays null, so every later read repeats
                // this check.
                if (_productionOrderRowModel == null)
                {
                    if (Entity.ProductionOrderRowId.HasValue)
                    {
                        using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Includes the order and the reservation rows down to product
                            // material, since lazy loading cannot fill them after this context is
                            // disposed.
                            ProductionOrderRow productionOrderRow = DatabaseContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Include("Order").Include("ReservationRows").Include("ReservationRows.Product.ProductGroup.Material").FirstOrDefault();

                            _productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);
                        }
                    }
                }

                return _productionOrderRowModel;
            }
        }

        public ReservationRow ReservationRow
        {
            get
            {
                // A null result is not cached, so each read repeats the query until a row is
                // found.
                if(_reservationRow == null)
                {
                    // Both the production order row and the product must be non-zero before the
                    // lookup runs.
                    if(!MathExtensions.IsNullOrZero(Entity.ProductionOrderRowId) && !MathExtensions.IsNullOrZero(Entity.ProductId))
                    {
                        using (ErpDatabaseContainer DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Matches the first live reservation row for this production order row
                            // and product.
                            _reservationRow = DatabaseContext.ReservationRows.Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault();
                        }
                    }                 
                }

                return _reservationRow;
            }
        }       
    }
}
