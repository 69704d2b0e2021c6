/*
 * Builds read-only display values for one outbound product-transaction row. Most of them open a
 * new database context on each read and query the products, BOMs, pallets, packing lists and
 * orders linked to the row's Entity, so nothing is cached. Two pallet-note properties share one
 * private builder that differs only in its separator. That builder prefers packing-list records,
 * then pallets assigned to the row, then a split worked out from the BOM routing's quantity per
 * pallet. The weights come from ProductTransactionRowHelpers and are floored under a customization
 * switch. Balance is the only value that can be set, and setting it raises a change notification.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns the order reference, plus the job's product descriptions when the transaction is
        /// not a deposit. The text appears only when printing operations are judged visible;
        /// otherwise the result is an empty string.
        /// </summary>
        public string ProductionOrderJobPrintingDescriptions
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With no production order row there is nothing to describe, so control falls
                    // through to the empty string at the end.
                    if (Entity.ProductionOrderRowId.IsNullOrZero() == false)
                    {
                        var hasToDisplayPrintingOperations = false;

                        // First throws if the product row is missing. The Material include is
                        // needed for the product-type test below.
                        var product = context.Products
                            .Include(nameof(ProductGroup))
                            .Include($"{nameof(ProductGroup)}.{nameof(ProductGroup.Material)}")
                            .Where(x => x.Id == Entity.ProductId)
                            .AsNoTracking()
                            .First();

                        // First throws if the production order row was removed; Order is included
                        // because its DocumentNumber forms the header.
                        var currentProductionOrderRow = context.ProductionOrderRows
                            .Include(nameof(ProductionOrderRow.Order))
                            .First(x=> x.Id == Entity.ProductionOrderRowId);

                        // Takes the first BOM component for this product. The nested includes load
                        // the sibling components' routings and machines, so the cutting-machine
                        // scan below can read CuttingModeId.
                        var bomComponent = context.BomComponents
                            .Include(nameof(BomComponent.Bom))
                            .Include($"{nameof(BomComponent.Bom)}.{nameof(Bom.BomComponents)}")
                            .Include($"{nameof(BomComponent.Bom)}.{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}")
                            .Include($"{nameof(BomComponent.Bom)}.{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}.{nameof(BomComponent.BomRouting.Machine)}")
                            .FirstOrDefault(x=> x.ProductId == product.Id);

                        // Deposit transactions skip the product-type and routing checks and always
                        // show the text (see the else branch).
                        if(OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdDeposit == false)
                        {
                            var semiFinishedProductTypeId = ProductGroupProductTypes.SemifinishedSheets;
                            var semiFinishedPrintedSheetsId = ProductGroupProductTypes.SemifinishedPrintedSheets;
                            var semiFinishedPiecesProductTypeId = ProductGroupProductTypes.SemifinishedPieces;
                            var pairSemifinished = ProductGroupProductTypes.PairedSemifinished;
                            var productTypes = new List<int>()
                            {
                                semiFinishedProductTypeId,
                                semiFinishedPrintedSheetsId,
                                semiFinishedPiecesProductTypeId,
                                pairSemifinished
                            };

                            // Only the four semifinished product types can show printing
                            // operations; any other material type leaves the flag false.
                            if (productTypes.Contains(product.ProductGroup.Material.ProductTypeId))
                            {
                                if (bomComponent != null && bomComponent.BomRouting != null)
                                {

                                    // Components whose machine has any cutting mode other than
                                    // this configured id count as cutting steps.
                                    int notCuttingMachineMode = AppSettings.GetValue<int>(
                                        "Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                                    // There is no OrderBy, so "previous" is the first non-deleted
                                    // routed cutting component in whatever order the loaded
                                    // collection holds.
                                    var previousBomComponent = bomComponent.Bom.BomComponents
                                        .Where(x => x.BomRoutingId.HasValue && x.BomRouting.Machine.CuttingModeId !=
                                            notCuttingMachineMode && !x.IsDeleted)
                                        .FirstOrDefault();
                                    if (previousBomComponent != null)
                                    {
                                        // The text shows only when this component's routing comes
                                        // before the cutting step. For example, sequence 10
                                        // against a cutting step at 30 shows it, while 40 against
                                        // 30, or equal sequences, hide it.
                                        if (bomComponent.BomRouting.Sequence < previousBomComponent.BomRouting.Sequence)
                                        {
                                            hasToDisplayPrintingOperations = true;
                                        }
                                    }
                                    else
                                    {
                                        // A BOM with no cutting step always shows the printing
                                        // text for this component.
                                        hasToDisplayPrintingOperations = true;
                                    }  
                                }
                                
                            }

                            

                        }
                        else
                        {
                            hasToDisplayPrintingOperations = true;
                        }

                       

                        if(hasToDisplayPrintingOperations)
                        {
                            var productionOrderJobPrinting = string.Empty;
                            if (OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdDeposit == false)
                            {
                                // The job number is padded to two digits, so document 1234 with
                                // job 5 gives "1234.05" after the localized label.
                                productionOrderJobPrinting += $"{App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderNumber.Label")}: " +
                               $"{currentProductionOrderRow.Order.DocumentNumber}.{currentProductionOrderRow.JobNumber:00}" + "\n";

                                // Loads every non-deleted row of the same production order that
                                // shares the job number, including the current row, and prints
                                // each product's Description1 on its own line.
                                var child = context.ProductionOrderRows.Include(nameof(ProductionOrderRow.Product)).Where(x => x.JobNumber == currentProductionOrderRow.JobNumber && x.ProductionOrderId == currentProductionOrderRow.ProductionOrderId && !x.IsDeleted).ToList();
                                foreach (var entity in child)
                                {
                                    productionOrderJobPrinting += $"{entity.Product.Description1}" + "\n";
                                }
                            }
                            else
                            {
                                // Deposits use the zero-based RowNumber plus one instead of the
                                // job number, so RowNumber 2 prints ".03", and no product lines
                                // follow.
                                productionOrderJobPrinting += $"{App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderNumber.Label")}: " +
                                $"{currentProductionOrderRow.Order.DocumentNumber}.{currentProductionOrderRow.RowNumber + 1:00}" + "\n";
                            }

                           


                            return productionOrderJobPrinting;
                        }                    
                    }
                    // Reached when there is no production order row or when the visibility flag
                    // stayed false.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// isEscaped picks "\n" or ";" as the separator only for the list outputs. The computed
        /// single-line split outputs ignore it. Returns empty when the row has no product.
        /// </summary>
        private string _getPalletNoteDefinition(bool isEscaped = true)
        {
            if (Entity.ProductId.IsNullOrZero() == false)
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // MainMeasureUnit is included because its Code ends each computed split line.
                    var product = context.Products.Include(nameof(Product.MainMeasureUnit))
                        .Include($"{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                        .First(x => x.Id == Entity.ProductId);
                    // pt can be null here; it is read only in the second half of the condition
                    // below, after the product-type test fails.
                    var pt = context.ProductTransactions.Where(x=>x.Id == Entity.ProductTransactionId)
                        .Include(x => x.TransactionType).FirstOrDefault();
                    // This configured treatment id is what the transaction type's TreatmentId is
                    // compared against below.
                    var depositTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                    //Se è cartone, anima tengo quella che ricavo dai movimenti UDC, dato che se è stato
                    //anchhe imballato potrebbero esserci tante specifiche nota con i vari pallet/cartoni
                    var ptrPl = context.ProductTransactionRowPackingLists.Where(x => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted)
                        .OrderBy(x=>x.PalletQuantity).ToList();
                    // Packing-list records win over every other source. They are sorted by
                    // ascending PalletQuantity, and each adds "Nr {UdcNumber} x {quantity}" plus
                    // the separator, so the text always ends with a trailing separator.
                    if (ptrPl.Any(x => x.IsDeleted == false))
                    {
                        var stringPalletNoteDefinition = string.Empty;
                        foreach (var record in ptrPl)
                        {
                            // Convert.ToInt32 rounds PalletQuantity to the nearest integer, with
                            // ties going to even, and "N0" then adds group separators for the
                            // current culture.
                            stringPalletNoteDefinition += string.Format("Nr {0} x {1}{2}", record.UdcNumber, Convert.ToInt32(record.PalletQuantity).ToString("N0"), isEscaped ? "\n" : ";");
                        }
                        return stringPalletNoteDefinition;
                    }


                    var finishedProductTypeId = ProductGroupProductTypes.FinishedGood;
                    var paperRollProductTypeId = ProductGroupProductTypes.PaperRoll;
                    var productTypes = new List<int>()
                    {
                        finishedProductTypeId,
                        paperRollProductTypeId
                    };

                    // Pallet notes apply to finished goods and paper rolls, or to any product when
                    // the treatment matches and the transaction has a holder deposit; anything
                    // else gets an empty string.
                    if (productTypes.Contains(product.ProductGroup.Material.ProductTypeId) || (pt.TransactionType.TreatmentId == depositTreatmentId && Entity.ProductTransaction.HolderDepositId != null))
                    {
                        // Pallet is included because the grouped branch below reads
                        // Pallet.Quantity.
                        var productTransactionRowPallets = context.ProductTransactionRowPallets.Include(nameof(ProductTransactionRowPallet.Pallet)).Where(x => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted)
                        .ToList();

                        // With no pallets assigned, the note is computed from quantities instead
                        // of read from records.
                        if (productTransactionRowPallets.Count == 0)
                        {
                            // A single UDC puts the whole main quantity, truncated and without
                            // grouping, on one pallet; for example, 1250.7 prints "Nr. 1 x 1250
                            // {unit}".
                            if (Entity.UdcNumber == 1)
                            {
                                return $"Nr. {Entity.UdcNumber} x {Math.Truncate(Entity.MainQuantity)} {product.MainMeasureUnit.Code}";
                            }
                            // Uses the first non-deleted BOM of the product; a product without one
                            // gets no note.
                            var bom = context.Boms.Include(nameof(Bom.BomComponents)).FirstOrDefault(x => x.ProductId == Entity.ProductId && !x.IsDeleted);

                            if (bom == null)
                            {
                                return string.Empty;
                            }

                            // Takes the routing of the first top-level component, meaning one with
                            // no father, that has a routing; that routing supplies
                            // QuantityPerPallet.
                            var bomRouting = bom.BomComponents.Where(x =>
                                !x.FatherBomComponentId.HasValue &&
                                x.BomRoutingId.HasValue)
                                .Select(x => x.BomRouting).FirstOrDefault();

                            if (bomRouting == null)
                            {
                                return string.Empty;
                            }

                            var quantityPerPallet = bomRouting.QuantityPerPallet;

                            // A null or zero quantity per pallet returns empty, which also keeps
                            // the modulo and division below from dividing by zero.
                            if (quantityPerPallet.IsNullOrZero())
                            {
                                return string.Empty;
                            }

                            // The decimal remainder keeps fractions. For example, 3000 with 1000
                            // per pallet gives mod 0 and "Nr. 3 x 1,000 {unit}", while 2300 gives
                            // mod 300 and takes the else branch.
                            var mod = Entity.MainQuantity % quantityPerPallet.Value;
                            if (mod == 0)
                            {
                                var quantity = Math.Truncate(Entity.MainQuantity / quantityPerPallet.Value);

                                // An exact division can give zero only when MainQuantity is zero,
                                // and that case returns no note.
                                if(quantity == 0)
                                {
                                    return string.Empty;
                                }
                                return $"Nr. {quantity} x {Convert.ToInt32(quantityPerPallet).ToString("N0")} {product.MainMeasureUnit.Code}";
                            }
                            else
                            {
                                var finalQuantity = Math.Truncate((Entity.MainQuantity - mod) / quantityPerPallet.Value);
                                // Less than one full pallet gives a single partial pallet. For
                                // example, 400 with 1000 per pallet prints "Nr. 1 x 400 {unit}"
                                // with the remainder truncated.
                                if (finalQuantity == 0)
                                {
                                    return $"Nr. 1 x {Math.Truncate(mod)} {product.MainMeasureUnit.Code}";
                                }
                                // Continuing the 2300 example: finalQuantity is (2300 − 300) /
                                // 1000 = 2, which prints "Nr 2 x 1,000 {unit} + Nr. 1 x 300
                                // {unit}".
                                return $"Nr {finalQuantity} x {Convert.ToInt32(quantityPerPallet.Value).ToString("N0")} {product.MainMeasureUnit.Code} + Nr. 1 x {Convert.ToInt32(Math.Truncate(mod)).ToString("N0")} {product.MainMeasureUnit.Code}";
                            }
                        }
                        else
                        {
                            var regExText = string.Empty;
                            // Groups the assigned pallets by their Pallet.Quantity, largest first,
                            // and counts each group. Pallets of 1000, 1000 and 500 give "Nr 2 x
                            // 1,000" then "Nr 1 x 500", each followed by the separator.
                            var distinctPalletQuantity = productTransactionRowPallets.Select(x => x.Pallet.Quantity).Distinct().OrderByDescending(x => x);
                            foreach (var palletQuantity in distinctPalletQuantity)
                            {
                                regExText += string.Format("Nr {0} x {1}{2}", productTransactionRowPallets.Where(x => x.Pallet.Quantity == palletQuantity).Count(), Convert.ToInt32(palletQuantity).ToString("N0"), isEscaped ? "\n" : ";");
                            }

                            return regExText;
                        }
                    }
                    return string.Empty;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Newline-separated variant; it re-runs all of the builder's queries on every read.
        /// </summary>
        public string PalletNoteDefinition => _getPalletNoteDefinition();
        /// <summary>
        /// Semicolon-separated variant of the same note, for single-line output.
        /// </summary>
        public string PalletNoteDefinitionNoEscape => _getPalletNoteDefinition(false);
        /// <summary>
        /// Uses BomModel's QuantityPerPallet and runs no query here. The output carries no unit
        /// code and, unlike the builder, takes no account of UDCs or assigned pallets.
        /// </summary>
        public string PalletNoteDefinitionNoUdc
        {
            get
            {
                if (BomModel != null)
                {
                    var quantityPerPallet = BomModel.QuantityPerPallet;
                    if (quantityPerPallet != 0)
                    {
                        // For example, 2300 with 1000 per pallet gives 2 whole pallets and a
                        // remainder of 2300 − 2000 = 300, which prints "Nr. 2x1,000" and then "
                        // Nr. 1x300" on a second line.
                        var wholeQuantitiesPallets = Math.Truncate(Entity.MainQuantity / quantityPerPallet);
                        var mod = Entity.MainQuantity - wholeQuantitiesPallets * quantityPerPallet;

                        // A quantity that divides exactly leaves a remainder of zero and prints
                        // only the whole-pallet part.
                        if(mod <= 0)
                        {
                            return $"Nr. {wholeQuantitiesPallets}x" +
                                $"{Convert.ToInt32(quantityPerPallet).ToString("N0")}";
                        }
                        return $"Nr. {wholeQuantitiesPallets}x" +
                                $"{Convert.ToInt32(quantityPerPallet).ToString("N0")}\n" +
                           $" Nr. 1x{Convert.ToInt32(mod).ToString("N0")}";
                    }
                }
                return string.Empty;
            }
        }

        public string CertificationRegistrationCode
        {
            get
            {
                // Re-reads the headquarters setting on every access; nothing is stored on the
                // model.
                return AppSettings.GetValue("AdministrativeInformations.HeadquartersInformation.CertificationRegistrationCode");
            }
        }
        public int AbsoluteQuantity
        {
            get
            {   
                // The int cast truncates the fraction toward zero before Abs, so −12.7 becomes 12.
                // A decimal outside the int range throws on the cast.
                return Math.Abs((int)Entity.MainQuantity);
            }
        }
        /// <summary>
        /// Settable running balance; the setter raises NotifyPropertyChanged so bound views
        /// refresh.
        /// </summary>
        public decimal Balance
        {
            get
            {
                return _balance;
            }
            set
            {
                _balance = value;
                NotifyPropertyChanged(nameof(Balance));
            }
        }
        /// <summary>
        /// Theoretical gross weight is worked out by the helper with a context that lives only for
        /// this read.
        /// </summary>
        public decimal GrossWeight
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // approssimazione per difetto richiesta da questo cliente
                    if (Core.Components.CustomizedCode.IsElrorio())
                    {
                        // Math.Floor rounds toward negative infinity, so 12.9 becomes 12 and −1.2
                        // becomes −2.
                        return Math.Floor(ProductTransactionRowHelpers.GetGrossTheoricalWeight(Entity, context));
                    }
                        return ProductTransactionRowHelpers.GetGrossTheoricalWeight(Entity, context);
                }
            }
        }
        /// <summary>
        /// Net weight follows the same pattern as GrossWeight, including flooring under the same
        /// customization check.
        /// </summary>
        public decimal NetWeight
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (Core.Components.CustomizedCode.IsElrorio())
                    {
                        return Math.Floor(ProductTransactionRowHelpers.GetNetWeight(Entity, context));
                    }
                        return ProductTransactionRowHelpers.GetNetWeight(Entity, context);
                }
            }
        }
        /// <summary>
        /// Returns a new list of the row's non-deleted pallet links on each read, with Pallet
        /// loaded before the context is disposed.
        /// </summary>
        public List<ProductTransactionRowPallet> ProductTransactionRowPallets
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.ProductTransactionRowPallets.Include(nameof(ProductTransactionRowPallet.Pallet))
                    .Where(x => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted)
                    .ToList();
                }
            }
        }
        /// <summary>
        /// Builds one PalletModel per linked pallet, each loaded through its own context with the
        /// default includes. The getter reads ProductTransactionRowPallets twice, so the links are
        /// queried twice, and it returns an empty list when none exist.
        /// </summary>
        public List<PalletModel> PalletModels {
            get {
                List<PalletModel> palletModels = new List<PalletModel>();
                if (ProductTransactionRowPallets.Any())
                {
                    foreach (ProductTransactionRowPallet pair in ProductTransactionRowPallets)
                    {
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            palletModels.Add(new PalletModel(pair.PalletId, context, PalletModel.DefaultIncludes));
                        }
                    }
                }
                return palletModels;
            }
        }
        /// <summary>
        /// A directly linked purchase order row wins. Otherwise the getter looks for the first
        /// non-deleted purchase order from the transaction's supplier that has a non-deleted row
        /// tied to the same production order row.
        /// </summary>
        public string PurchaseOrderDocumentNumber
        {
            get
            {
                if (Entity.PurchaseOrderRowId.IsNullOrZero() == false)
                {
                    return PurchaseOrderRowModel.Entity.PurchaseOrder.DocumentNumber;
                }
                else if (Entity.ProductionOrderRowId.IsNullOrZero() == false)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var purchaseOrder = context.PurchaseOrders
                                            .Where(x => x.IsDeleted == false &&
                                                        x.SupplierId == Entity.ProductTransaction.SupplierId &&
                                                        x.PurchaseOrderRows.Any(y=> y.IsDeleted == false && y.ProductionOrderRowId == Entity.ProductionOrderRowId))
                                            .FirstOrDefault();
                        if(purchaseOrder != null)
                        {
                            return purchaseOrder.DocumentNumber;
                        }
                        return string.Empty;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Finds the first non-deleted credit-note transaction with a non-deleted row whose
        /// LinkedProductTransactionRowId points at this row, and returns its document number or an
        /// empty string.
        /// </summary>
        public string CreditNoteDocumentNumber
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var pt = context.ProductTransactions.Where(x => x.IsDeleted == false &&
                                                                    x.ProductTransactionRows.Any(y=>y.IsDeleted == false &&
                                                                                                    y.LinkedProductTransactionRowId == Entity.Id) &&
                                                                                                    x.TransactionType.IsCreditNote).FirstOrDefault();
                    if(pt != null)
                    {
                        return pt.DocumentNumber;
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Projects only the product's RecyclingCode, so the result is null when the product is
        /// missing or has no code.
        /// </summary>
        public RecyclingCode RecyclingCode
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = context.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.RecyclingCode).FirstOrDefault();
                    return product;
                }
            }
        }

        /// <summary>
        /// A missing Entity reads as false rather than throwing.
        /// </summary>
        public bool IsPalletMovement
        {
            get
            {
                return Entity != null && Entity.IsPalletMovement == true;
            }
        }

        /// <summary>
        /// Square meters per unit of the row's product, as given by BomModel; ConfirmationPrice
        /// uses it for MQ invoices.
        /// </summary>
        public decimal UnitMQ
        {
            get
            {
                return BomModel.GetM2UnitFromProduct(Entity.ProductId);
            }
        }

        /// <summary>
        /// Unit price for confirmation output. Lazy loading is turned off, so the product and
        /// measure unit load only their scalar fields.
        /// </summary>
        public decimal ConfirmationPrice
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    context.Configuration.LazyLoadingEnabled = false;
                    var product = context.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        var invoiceMeasureUnit = context.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).FirstOrDefault();
                        if (invoiceMeasureUnit != null)
                        {

                            // For MQ invoices the price is scaled by square meters per unit. With
                            // a quantity of 10, UnitMQ of 0.5 and a unit value of 4, the steps
                            // give 5 then 20, and 20 / 10 = 2, which equals value × UnitMQ.
                            if (invoiceMeasureUnit.Code == "MQ")
                            {
                                if (UnitMQ > 0 && Entity.InvoiceQuantity.GetValueOrDefault() != 0)
                                {
                                    var quantità = Entity.InvoiceQuantity.GetValueOrDefault() * UnitMQ;
                                    var importo = quantità * Entity.InvoiceValuePerUnit.GetValueOrDefault();
                                    return importo / Entity.InvoiceQuantity.GetValueOrDefault();
                                }
                            }
                            else
                            {
                                // Every unit other than MQ returns the invoice value per unit
                                // unchanged.
                                return Entity.InvoiceValuePerUnit.GetValueOrDefault();
                            }
                        }
                    }
                    // Zero covers a missing product, a missing invoice unit, and MQ rows with no
                    // positive UnitMQ or a zero invoice quantity.
                    return 0;
                }
            }
        }

    }
}
