/*
 * Keeps a transaction row's quantities, measure units and per-unit values consistent while they
 * are edited. Each setter writes the backing entity, then derives the related values: it converts
 * the quantity between the main and alternative unit through MeasureUnitsHelpers.TryConvert,
 * rounds it to the product group's decimals, recomputes the per-unit value in the other unit so
 * the line total matches, and copies into the invoice fields when the invoice unit matches.
 * Setting ProductId first copies the product's units, dimensions and grammage, which the later
 * unit and quantity setters pass to the conversion. Several setters open a short-lived database
 * context, and the setters that change values raise change notifications for every dependent
 * property so bound views refresh.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Setting a non-zero id loads the product with its group and copies its defaults onto the
        /// row. The caches and notifications at the end run for every value, zero included.
        /// </summary>
        public int ProductId
        {
            get { return Entity.ProductId; }
            set
            {
                Entity.ProductId = value;

                // Zero means no product is selected, so the database load and all default copying
                // are skipped.
                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no product has this id. The product is only read here,
                        // so it is loaded without tracking.
                        var product = context.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First();

                        // Rows tied to a linked product keep their own units, dimensions, VAT and
                        // certification data. Only unlinked rows take the product's values, and
                        // null dimensions and grammage become 0.
                        if (!Entity.LinkedProductId.HasValue)
                        {
                            Entity.CertificationId = product.CertificationId;
                            Entity.DeclarationId = product.DeclarationId;
                            Entity.Dimension1 = product.Dimension1 ?? 0;
                            Entity.Dimension2 = product.Dimension2 ?? 0;
                            Entity.Dimension3 = product.Dimension3 ?? 0;
                            Entity.MainMeasureUnitId = product.MainMeasureUnitId;
                            Entity.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                            Entity.Grammage = product.Grammage ?? 0;
                            Entity.ProductCategoryId = product.ProductCategoryId;
                            Entity.VatId = product.VatId;
                            Entity.ConaiId = product.ConaiId;
                            Entity.ConaiWeight = product.ConaiWeight;

                            // For subcontractor treatment loads tied to a production order row,
                            // the category is replaced by the sales category of the subcontractor
                            // work. That work comes from the first non-deleted purchase order row
                            // with the same production order row and product. With no match, or a
                            // null sales category, the product's category stays.
                            if (ProductionOrderRowId != null && OutboundProductTransactionModel.TransactionTypeModel.IsSubcontractorTreatmentIdLoad)
                            {
                                var productionOrderRow = context.PurchaseOrderRows
                                                                .Where(x => x.IsDeleted == false
                                                                            && x.SubcontractorWorkId != null
                                                                            && x.ProductionOrderRowId == Entity.ProductionOrderRowId
                                                                            && x.ProductId == Entity.ProductId)
                                                                .Select(x => x.SubContractorWork)
                                                                .FirstOrDefault();

                                if (productionOrderRow != null)
                                {
                                    if (productionOrderRow.SalesProductCategoryId != null)
                                    {
                                        Entity.ProductCategoryId = productionOrderRow.SalesProductCategoryId;
                                    }
                                }
                            }
                        }

                        // When the transaction type allows linked rows or is an advance invoice
                        // document, descriptions and invoice values are refreshed only for
                        // unlinked rows. Otherwise they are refreshed for every row.
                        if (OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable
                          || OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                        {
                            if (!Entity.LinkedProductId.HasValue)
                            {
                                Entity.Description1 = product.Description1;
                                Entity.Description2 = product.Description2;
                                Entity.Description3 = product.Description3;
                                // The invoice unit defaults to the main unit only when main and
                                // alternative coincide. Example: main 5, alternative 5 gives
                                // invoice unit 5, quantity MainQuantity and value ValuePerUnit, or
                                // 0 if that is null. Main 5, alternative 7 gives a null unit with
                                // quantity 0 and value 0.
                                Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId ? Entity.MainMeasureUnitId : (int?)null;
                                Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId != null ? Entity.MainQuantity : 0;
                                Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId != null ? Entity.ValuePerUnit ?? 0 : 0;
                            }
                        }
                        else
                        {
                            Entity.Description1 = product.Description1;
                            Entity.Description2 = product.Description2;
                            Entity.Description3 = product.Description3;
                            Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId ? Entity.MainMeasureUnitId : (int?)null;
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId != null ? Entity.MainQuantity : 0;
                            Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId != null ? Entity.ValuePerUnit ?? 0 : 0;
                        }

                        // Under this customization, a product whose group material id is 8 and
                        // whose standard price is non-zero gets that price. The price is assigned
                        // through the ValuePerUnit property, so its setter also recomputes the
                        // alternative and invoice values.
                        if (CustomizedCode.IsElrorio() && !MathExtensions.IsNullOrZero(product.ProductGroup.MaterialId) && product.ProductGroup.MaterialId == 8 && product.StandardPrice != 0)
                        {
                            Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId ? Entity.MainMeasureUnitId : (int?)null;
                            ValuePerUnit = product.StandardPrice;
                        }

                        // Clearing the cached flag makes IsUdcHandled recompute from the new
                        // product on its next read.
                        _isUdcHandled = null;
                        NotifyPropertyChanged("IsUdcHandled");

                        NotifyPropertyChanged("InvoiceMeasureUnitId");

                        // Both helpers receive the same open context and run only after units,
                        // category and prices have been set.
                        _setTrayAssemblyPrice(context);
                        _checkAndSetPackingList(context);
                    }
                }

                // The decimal caches are cleared even for a zero id, so precision and price
                // rounding follow the new product's group on the next read.
                _decimalsNumber = null;
                NotifyPropertyChanged("DecimalsNumber");

                _priceDecimalsNumber = null;
                NotifyPropertyChanged("PriceDecimalsNumber");
                NotifyPropertyChanged("ParsedPriceDecimalsNumber");

                NotifyPropertyChanged("ProductGroup");
                NotifyPropertyChanged("ValuePerUnit");
                NotifyPropertyChanged("AlternativeValuePerUnit");
                Entity.NotifyPropertyChanged("InvoiceValuePerUnit");
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Converts the current MainQuantity into the alternative unit and rounds it to the product
        /// group's decimals, or to 2 when there is no product. When TryConvert fails,
        /// AlternativeQuantity keeps its old value.
        /// </summary>
        public int MainMeasureUnitId
        {
            get { return Entity.MainMeasureUnitId; }
            set
            {
                Entity.MainMeasureUnitId = value;

                if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.MainMeasureUnitId, Entity.AlternativeMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.MainQuantity, out decimal convertedQuantity))
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var decimalsNumber = !MathExtensions.IsNullOrZero(Entity.ProductId) ?
                                             context.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber :
                                             2;
                        Entity.AlternativeQuantity = Math.Round(convertedQuantity, decimalsNumber);
                    }
                }

                // Keeps the line total equal in both units. Example: 10 main units at 2.5 and 4
                // alternative units give 25 / 4 = 6.25, rounded to 7 places. A zero alternative
                // quantity yields 0 instead of dividing by zero.
                AlternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? 0 : decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7);

                // Equal units make the invoice mirror the main values. An invoice already in the
                // alternative unit takes the recomputed alternative values. In any other case,
                // including a null invoice unit, the invoice fields are left untouched.
                if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }
                else if (Entity.MainMeasureUnitId != Entity.AlternativeMeasureUnitId && Entity.AlternativeMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }

                NotifyPropertyChanged("MainMeasureUnitId");
                NotifyPropertyChanged("AlternativeQuantity");
                NotifyPropertyChanged("AlternativeValuePerUnit");
                NotifyPropertyChanged("InvoiceMeasureUnitId");
            }
        }

        /// <summary>
        /// Converts AlternativeQuantity into the main unit, with the same rounding rule as
        /// MainMeasureUnitId.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get { return Entity.AlternativeMeasureUnitId; }
            set
            {
                Entity.AlternativeMeasureUnitId = value;

                if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.AlternativeMeasureUnitId, Entity.MainMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.AlternativeQuantity, out decimal convertedQuantity))
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var decimalsNumber = !MathExtensions.IsNullOrZero(Entity.ProductId) ?
                                             context.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber :
                                             2;
                        Entity.MainQuantity = Math.Round(convertedQuantity, decimalsNumber);
                    }
                }

                // Written straight to the entity, so the ValuePerUnit setter and its recalculation
                // do not run. Example: alternative value 6.25, alternative quantity 4 and main
                // quantity 10 give 25 / 10 = 2.5. A zero main quantity gives 0.
                Entity.ValuePerUnit = Entity.MainQuantity == 0 ? 0 : decimal.Round((AlternativeValuePerUnit ?? 0) * Entity.AlternativeQuantity / Entity.MainQuantity, 7);
                if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }
                else if (Entity.MainMeasureUnitId != Entity.AlternativeMeasureUnitId && Entity.MainMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }

                NotifyPropertyChanged("AlternativeMeasureUnitId");
                NotifyPropertyChanged("MainQuantity");
                NotifyPropertyChanged("ValuePerUnit");
                NotifyPropertyChanged("InvoiceMeasureUnitId");
            }
        }

        /// <summary>
        /// The alternative unit is tested first, so when both units are equal the invoice takes the
        /// alternative quantity and value. A unit that matches neither, or null, leaves the invoice
        /// quantity and value as they were.
        /// </summary>
        public int? InvoiceMeasureUnitId
        {
            get { return Entity.InvoiceMeasureUnitId; }
            set
            {
                Entity.InvoiceMeasureUnitId = value;

                if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }
                else if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }

                NotifyPropertyChanged("InvoiceMeasureUnitId");
            }
        }

        /// <summary>
        /// Assigning the current value does nothing, which avoids repeated conversions and database
        /// reads.
        /// </summary>
        public decimal MainQuantity
        {
            get { return Entity.MainQuantity; }
            set
            {
                if (Entity.MainQuantity != value)
                {
                    // Read before the new quantity is stored, so it reflects the state before this
                    // edit. Invoice quantities are only kept in step if they were in step already.
                    var areInvoiceValuesAligned = IsInvoiceQuantityAligned;

                    Entity.MainQuantity = value;

                    if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.MainMeasureUnitId, Entity.AlternativeMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.MainQuantity, out decimal convertedQuantity))
                    {
                        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            var decimalsNumber = !MathExtensions.IsNullOrZero(Entity.ProductId) ?
                                                 context.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber :
                                                 2;
                            Entity.AlternativeQuantity = Math.Round(convertedQuantity, decimalsNumber);
                        }
                    }

                    if (areInvoiceValuesAligned)
                    {
                        if (Entity.InvoiceMeasureUnitId != null)
                        {
                            // Any invoice unit other than the main one takes the alternative
                            // quantity.
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId ?
                                                     Entity.MainQuantity :
                                                     Entity.AlternativeQuantity;
                        }
                    }

                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // For a pallet-type product whose main unit is of unit type, the UDC
                        // number follows the quantity. The cast truncates, so 3.7 becomes 3, and a
                        // value beyond int range throws OverflowException.
                        int PalletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");

                        if (context.Products.Any(x => x.Id == Entity.ProductId &&
                                                      (x.ProductGroup.Material.ProductTypeId == PalletProductTypeId) &&
                                                      x.MainMeasureUnit.Type == (int)MeasureUnitTypeEnum.Unit))
                        {
                            Entity.UdcNumber = (int)value;
                        }
                        NotifyPropertyChanged("UdcNumber");

                        // The packing list is checked on every change to the main quantity, even
                        // when no product is set.
                        _checkAndSetPackingList(context);
                    }

                    NotifyPropertyChanged("MainQuantity");
                    NotifyPropertyChanged("AlternativeQuantity");
                }
            }
        }

        /// <summary>
        /// Mirrors MainQuantity in the other direction: it converts into the main unit and realigns
        /// the invoice quantity. It does not touch the UDC number or the packing list.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get { return Entity.AlternativeQuantity; }
            set
            {
                if (Entity.AlternativeQuantity != value)
                {
                    var areInvoiceValuesAligned = IsInvoiceQuantityAligned;

                    Entity.AlternativeQuantity = value;

                    if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.AlternativeMeasureUnitId, Entity.MainMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.AlternativeQuantity, out decimal convertedQuantity))
                    {
                        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            var decimalsNumber = !MathExtensions.IsNullOrZero(Entity.ProductId) ?
                                                 context.Products.Include("ProductGroup").Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber :
                                                 2;
                            Entity.MainQuantity = Math.Round(convertedQuantity, decimalsNumber);
                        }
                    }

                    if (areInvoiceValuesAligned)
                    {
                        if (Entity.InvoiceMeasureUnitId != null)
                        {
                            Entity.InvoiceQuantity = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId ?
                                                     Entity.MainQuantity :
                                                     Entity.AlternativeQuantity;
                        }
                    }

                    NotifyPropertyChanged("AlternativeQuantity");
                    NotifyPropertyChanged("MainQuantity");
                }
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. Alignment is read before the write, as in
        /// MainQuantity.
        /// </summary>
        public decimal? ValuePerUnit
        {
            get { return Entity.ValuePerUnit; }
            set
            {
                if (Entity.ValuePerUnit != value)
                {
                    var areInvoiceValuesAligned = IsInvoiceValuePerUnitAligned;

                    Entity.ValuePerUnit = value;
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Writes the backing field directly rather than the
                        // AlternativeValuePerUnit property. With a non-zero alternative quantity
                        // the value is scaled, for example 2.5 × 10 / 4 = 6.25. With a zero
                        // alternative quantity it is 0 when the units differ, or the same value
                        // when they are equal.
                        _alternativeValuePerUnit =
                            Entity.AlternativeQuantity != 0 ? decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7) :
                            Entity.AlternativeMeasureUnitId != Entity.MainMeasureUnitId ? 0m :
                            Entity.ValuePerUnit;
                    }

                    if (areInvoiceValuesAligned)
                    {
                        if (Entity.InvoiceMeasureUnitId != null)
                        {
                            // The invoice value follows the invoice unit. Any unit other than the
                            // main one takes the alternative value.
                            Entity.InvoiceValuePerUnit = Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId ?
                                                         Entity.ValuePerUnit :
                                                         AlternativeValuePerUnit;
                        }
                    }

                    NotifyPropertyChanged("ValuePerUnit");
                    NotifyPropertyChanged("AlternativeValuePerUnit");
                }
            }
        }

        /// <summary>
        /// A user with no product-group restriction sees every row. Otherwise the row's product
        /// group must be in the user's list. A loaded Product navigation is checked first, then the
        /// Product property for a non-zero id. A row without any product is always shown.
        /// </summary>
        public bool CanShowToUser
        {
            get
            {
                var userProductGroups = AuthenticationHelper.GetUserProductGroups();

                if (userProductGroups.Any())
                {
                    if (Entity.Product != null)
                    {
                        return userProductGroups.Contains(Entity.Product.ProductGroupId);
                    }
                    else if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                    {
                        return userProductGroups.Contains(Product.ProductGroupId);
                    }
                }

                return true;
            }
        }

        public bool IsPapelera => CustomizedCode.IsPapelera();

        /// <summary>
        /// Raises the notifications only when an exchange rate other than 1 applies, so rows
        /// without conversion cause no refresh.
        /// </summary>
        public void NotifyExchangedInvoiceValuePerUnit()
        {
            if (IsInvoiceValuePerUnitExchanged)
            {
                NotifyPropertyChanged("IsInvoiceValuePerUnitExchanged");
                NotifyPropertyChanged("ExchangedInvoiceValuePerUnit");
            }
        }

        /// <summary>
        /// A null, zero or 1 exchange rate means no currency conversion.
        /// </summary>
        public bool IsInvoiceValuePerUnitExchanged => !Entity.ExchangeRateValue.IsNullOrZero() && Entity.ExchangeRateValue != 1;
        /// <summary>
        /// The invoice value is multiplied by the rate and rounded to the price decimals. For
        /// example, 10 at a rate of 1.1 with 2 decimals gives 11.00. A null invoice value or rate
        /// gives 0, and the empty setter discards any value written to it.
        /// </summary>
        public decimal ExchangedInvoiceValuePerUnit
        {
            get { return Math.Round((Entity.InvoiceValuePerUnit ?? 0) * (Entity.ExchangeRateValue ?? 0), ParsedPriceDecimalsNumber); }
            set { }
        }
    }
}
