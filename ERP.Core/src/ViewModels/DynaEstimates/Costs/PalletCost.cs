/*
 * Computes the pallet part of an estimate: the pallet count for a quantity times a pallet price, a
 * pallet routing price, or both. PalletCost takes the pallet type and quantity per pallet from the
 * last routing, by sequence, of the BOM components. It lazily builds a PalletCostParams that holds
 * user overrides and a table of QuantityPalletCost rows, one per estimate quantity. _calculate
 * picks which prices apply from the pallet service of the destination or customer. Both price
 * helpers read the pallet count for the quantity from that table, so a row must exist for every
 * quantity passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// Edit-screen state for a PalletCost. It holds whether to compute at all, price overrides that
    /// take precedence over pallet type and setting prices, and the per-quantity pallet counts.
    /// Each setter raises a change notification for binding.
    /// </summary>
    public class PalletCostParams : CostParams
    {
        private bool _shouldCalculate = true;
        private decimal? _overridedPalletCost;
        private decimal? _overridedPalletEstimateRoutingPrice;
        /// <summary>
        /// Backing list for QuantityPalletCosts. Read it through the property, which resyncs it
        /// with the estimate quantities first.
        /// </summary>
        public ObservableCollection<QuantityPalletCost> _quantityPalletCosts;

        public bool ShouldCalculate
        {
            get => _shouldCalculate;
            set
            {
                _shouldCalculate = value;
                NotifyPropertyChanged(nameof(ShouldCalculate));
            }
        }

        public decimal? OverridedPalletCost
        {
            get => _overridedPalletCost;
            set
            {
                _overridedPalletCost = value;
                NotifyPropertyChanged(nameof(OverridedPalletCost));
            }
        }

        public decimal? OverridedPalletEstimateRoutingPrice
        {
            get => _overridedPalletEstimateRoutingPrice;
            set
            {
                _overridedPalletEstimateRoutingPrice = value;
                NotifyPropertyChanged(nameof(OverridedPalletEstimateRoutingPrice));
            }
        }

        /// <summary>
        /// Each read syncs the table with EstimatesBuilder.EstimateModels. A null or empty list is
        /// rebuilt from scratch. Otherwise rows are added for new quantities and dropped for
        /// quantities no longer present, while existing rows keep their PalletNumber, so edited
        /// counts survive. New rows use QuantityPerPallet as captured when this object was built.
        /// </summary>
        public ObservableCollection<QuantityPalletCost> QuantityPalletCosts
        {
            get
            {
                if (_quantityPalletCosts == null || !_quantityPalletCosts.Any())
                {
                    _quantityPalletCosts = new ObservableCollection<QuantityPalletCost>();
                    foreach (var item in EstimatesBuilder.EstimateModels)
                    {
                        _quantityPalletCosts.Add(new QuantityPalletCost(item.Entity.Quantity, QuantityPerPallet));
                    }
                }
                else
                {
                    // Adds a row only for a quantity not yet present. A quantity repeated across
                    // estimate models gets a single row here, but the rebuild branch above adds
                    // one row per model.
                    foreach (var item in EstimatesBuilder.EstimateModels)
                    {
                        if(!_quantityPalletCosts.Select(x => x.Quantity).Contains(item.Entity.Quantity))
                        {
                            _quantityPalletCosts.Add(new QuantityPalletCost(item.Entity.Quantity, QuantityPerPallet));
                        }
                    }
                    // Iterates over a copy because rows are removed from the collection inside the
                    // loop.
                    foreach (var item in _quantityPalletCosts.ToList())
                    {
                        if (!EstimatesBuilder.EstimateModels.Select(x => x.Entity.Quantity).Contains(item.Quantity))
                        {
                            _quantityPalletCosts.Remove(item);
                        }
                    }
                }
                return _quantityPalletCosts;
            }
            set
            {
                // Stores clones, so edits to this table do not change the caller's rows and edits
                // to the caller's rows do not reach this table.
                _quantityPalletCosts = new ObservableCollection<QuantityPalletCost>(value.Select(x => x.Clone()));
                NotifyPropertyChanged(nameof(QuantityPalletCosts));
            }
        }

        public EstimatesBuilder EstimatesBuilder { get; set; }
        /// <summary>
        /// Used only for rows created by the QuantityPalletCosts getter. Changing it later does not
        /// recompute existing rows.
        /// </summary>
        public decimal QuantityPerPallet { get; set; }

        public PalletCostParams(EstimatesBuilder estimatesBuilder, decimal quantityPerPallet)
        {
            EstimatesBuilder = estimatesBuilder;
            QuantityPerPallet = quantityPerPallet;
        }

    }

    /// <summary>
    /// Pallet cost entry of an estimate. CanEditParams is true, and GetEditParamsUserControl
    /// exposes Params for editing.
    /// </summary>
    public class PalletCost : BaseCost
    {
        private PalletCostParams _params;
        /// <summary>
        /// Created on first read with the QuantityPerPallet value at that moment. Later changes to
        /// QuantityPerPallet do not reach Params.QuantityPerPallet.
        /// </summary>
        public PalletCostParams Params
        {
            get
            {
                if (_params == null)
                {
                    _params = new PalletCostParams(EstimatesBuilder, QuantityPerPallet.GetValueOrDefault());
                }
                return _params;
            }
        }

        /// <summary>
        /// These three settings are read from AppSettings on every access and are not cached.
        /// </summary>
        public bool ShouldWarnPalletService => AppSettings.GetValue<bool>("Estimates.ShouldPalletCostWarnPalletService");
        public decimal PalletCostValue => AppSettings.GetValue<decimal>("Estimates.PalletCost");
        public decimal PalletEstimateRoutingCostValue => AppSettings.GetValue<decimal>("Estimates.PalletEstimateRoutingCost");
        public override bool CanEditParams => true;
        public decimal? QuantityPerPallet { get; set; }
        public int? PalletTypeId { get; set; }

        public PalletCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
            // Takes the routing of the highest-sequence non-deleted component that has a routing.
            // With no such component, PalletTypeId and QuantityPerPallet stay null, and both price
            // helpers then return zero.
            var bomComponent = Bom.BomComponents
                .Where(x => x.BomRoutingId.HasValue && !x.IsDeleted)
                .OrderBy(x => x.BomRouting.Sequence)
                .ToList().Select(x => x.BomRouting)
                .LastOrDefault();
            if (bomComponent != null)
            {
                PalletTypeId = bomComponent.PalletTypeId;
                QuantityPerPallet = bomComponent.QuantityPerPallet;
            }
        }

        /// <summary>
        /// With ShouldCalculate off, the cost is zero. With the advanced-pallet setting off, only
        /// the pallet price applies. With it on: a loss or return service charges pallet price plus
        /// routing price, and an invoice service charges routing price only. A mixed service with a
        /// non-zero pallet count looks up a lot price for the pallet type's first pallet product;
        /// it charges routing only when that price is positive, otherwise both. Any other service
        /// leaves zero.
        /// </summary>
        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var cost = decimal.Zero;

            if (Params.ShouldCalculate)
            {
                var shouldUseAdvancedPalletCost = AppSettings.GetValue<bool>("Estimates.ShouldUseAdvancedPalletCostForEstimates");

                if (shouldUseAdvancedPalletCost)
                {
                    if (_isPalletServiceLoss(customerId, destinationId))
                    {
                        cost = _getPalletEstimatePrice(quantity) + _getPalletEstimateRoutingPrice(quantity);
                    }
                    else
                    {
                        if (_isPalletServiceInvoice(customerId, destinationId))
                        {
                            cost = _getPalletEstimateRoutingPrice(quantity);
                        }

                        // Read on every non-loss path, so the QuantityPalletCosts table must hold
                        // a row for this quantity; First throws when it does not.
                        var palletNumber = Params.QuantityPalletCosts.Where(x => x.Quantity == quantity).First().PalletNumber;

                        if (_isPalletServiceMixed(customerId, destinationId) &&
                            !MathExtensions.IsNullOrZero(palletNumber))
                        {
                            // The product type id that marks pallet material, taken from settings.
                            // Only pallet type details whose product material has this type are
                            // candidates, taken in Sequence order.
                            var palletMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");

                            var salesPriceProductId = DbContext.PalletTypeDetails.Where(x => x.PalletTypeId == PalletTypeId &&
                                                                                             !x.IsDeleted &&
                                                                                             x.Product.ProductGroup.Material.ProductTypeId == palletMaterialTypeId)
                                                                                .OrderBy(x => x.Sequence)
                                                                                .Select(x => x.ProductId).FirstOrDefault();
                            // When no matching pallet product is found, cost keeps the value it
                            // had before this block.
                            if (!MathExtensions.IsNullOrZero(salesPriceProductId))
                            {
                                // Looks up a catalog lot price in the default currency for
                                // palletNumber units on the estimate date. The lotRow output is
                                // not used afterwards.
                                var lotPrice = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, destinationId,
                                    CurrencyModel.GetDefaultCurrency().Id, salesPriceProductId, palletNumber, out SalesCatalogRow lotRow, date, date,
                                    DbContext);

                                if (lotPrice > 0)
                                {
                                    cost = _getPalletEstimateRoutingPrice(quantity);
                                }
                                else
                                {
                                    cost = _getPalletEstimatePrice(quantity) + _getPalletEstimateRoutingPrice(quantity);
                                }
                            }
                        }
                    }
                }
                else
                {
                    cost = _getPalletEstimatePrice(quantity);
                }
            }

            // Checked after the computation, even when ShouldCalculate is off. If the warning
            // setting is on and a loss or return service ends with zero cost, the loss text is
            // appended to ErrorMessage.
            if (ShouldWarnPalletService && MathExtensions.IsNullOrZero(cost) && _isPalletServiceLoss(customerId, destinationId))
            {
                ErrorMessage += Resources.ComboBoxes_PalletServices_Items_Loss;
            }

            return cost;
        }

        /// <summary>
        /// Returns the pallet count times a unit price chosen in order: Params.OverridedPalletCost,
        /// then the pallet type's EstimatePrice, then the Estimates.PalletCost setting. Example:
        /// quantity 1000 with 240 per pallet gives Ceiling(4.17) = 5 pallets, and an override of 12
        /// yields 60. The result is zero when QuantityPerPallet fails the non-zero check or no
        /// price source is set.
        /// </summary>
        private decimal _getPalletEstimatePrice(decimal quantity)
        {
            if (!QuantityPerPallet.IsNullOrZero())
            {
                // Uses the table's count, which the user may have edited, rather than recomputing
                // it from QuantityPerPallet.
                var palletNumber = Params.QuantityPalletCosts.Where(x => x.Quantity == quantity).First().PalletNumber;

                if (!Params.OverridedPalletCost.IsNullOrZero())
                {
                    return palletNumber * Params.OverridedPalletCost.Value;
                }
                if (!PalletTypeId.IsNullOrZero())
                {
                    var palletTypeEstimatePrice = DbContext.PalletTypes.Where(x => x.Id == PalletTypeId).Select(x => x.EstimatePrice).FirstOrDefault();

                    if (!palletTypeEstimatePrice.IsNullOrZero())
                    {
                        return palletNumber * palletTypeEstimatePrice.Value;
                    }
                }
                if (!MathExtensions.IsNullOrZero(PalletCostValue))
                {
                    return palletNumber * PalletCostValue;
                }
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Same shape as _getPalletEstimatePrice, with routing prices. The order is
        /// Params.OverridedPalletEstimateRoutingPrice, then the pallet type's EstimateRoutingPrice,
        /// then the Estimates.PalletEstimateRoutingCost setting.
        /// </summary>
        private decimal _getPalletEstimateRoutingPrice(decimal quantity)
        {
            if (!QuantityPerPallet.IsNullOrZero())
            {
                var palletNumber = Params.QuantityPalletCosts.Where(x => x.Quantity == quantity).First().PalletNumber;

                if (!Params.OverridedPalletEstimateRoutingPrice.IsNullOrZero())
                {
                    return palletNumber * Params.OverridedPalletEstimateRoutingPrice.Value;
                }
                if (!PalletTypeId.IsNullOrZero())
                {
                    var palletTypeEstimateRoutingPrice = DbContext.PalletTypes.Where(x => x.Id == PalletTypeId).Select(x => x.EstimateRoutingPrice).FirstOrDefault();

                    if (!palletTypeEstimateRoutingPrice.IsNullOrZero())
                    {
                        return palletNumber * palletTypeEstimateRoutingPrice.Value;
                    }
                }
                if (!MathExtensions.IsNullOrZero(PalletEstimateRoutingCostValue))
                {
                    return palletNumber * PalletEstimateRoutingCostValue;
                }
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Resolves which pallet service applies and reports whether it is loss or return. A
        /// destination whose PalletServiceFallBacksToDefault is true defers to the customer's
        /// service; when that flag is false or null, the destination's own service is used. Without
        /// a destination the customer's service is used, and with neither the result is false.
        /// First throws when an id has no row.
        /// </summary>
        private bool _isPalletServiceLoss(int customerId, int? destinationId)
        {
            if (!destinationId.IsNullOrZero())
            {
                var destination = DbContext.Destinations.Where(x => x.Id == destinationId).AsNoTracking().First();

                // Example: with the fall-back flag true and the customer on Return, the result is
                // true even if the destination's own service is Invoice.
                if (destination.PalletServiceFallBacksToDefault.HasValue)
                {
                    if (destination.PalletServiceFallBacksToDefault.Value)
                    {
                        var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();
                        if (customer.PalletServiceId.HasValue)
                        {
                            return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesLoss ||
                                   customer.PalletServiceId.Value == PalletMovementModel.PalletServicesReturn;
                        }
                        return false;
                    }
                }

                if (destination.PalletServiceId.HasValue)
                {
                    return destination.PalletServiceId.Value == PalletMovementModel.PalletServicesLoss ||
                           destination.PalletServiceId.Value == PalletMovementModel.PalletServicesReturn;
                }
                return false;
            }

            if (!MathExtensions.IsNullOrZero(customerId))
            {
                var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();

                if (customer.PalletServiceId.HasValue)
                {
                    return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesLoss ||
                           customer.PalletServiceId.Value == PalletMovementModel.PalletServicesReturn;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Uses the same resolution as _isPalletServiceLoss and returns true for the invoice,
        /// end-of-month invoice and return-or-pay services. Each helper queries the database
        /// itself, so one _calculate call can load the same destination and customer several times.
        /// </summary>
        private bool _isPalletServiceInvoice(int customerId, int? destinationId)
        {
            if (!destinationId.IsNullOrZero())
            {
                var destination = DbContext.Destinations.Where(x => x.Id == destinationId).AsNoTracking().First();

                if (destination.PalletServiceFallBacksToDefault.HasValue)
                {
                    if (destination.PalletServiceFallBacksToDefault.Value)
                    {
                        var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();
                        if (customer.PalletServiceId.HasValue)
                        {
                            return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoice ||
                                   customer.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoiceEndOfMonth ||
                                   customer.PalletServiceId.Value == PalletMovementModel.PalletServicesReturnOrPay;
                        }
                        return false;
                    }
                }

                if (destination.PalletServiceId.HasValue)
                {
                    return destination.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoice ||
                           destination.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoiceEndOfMonth ||
                           destination.PalletServiceId.Value == PalletMovementModel.PalletServicesReturnOrPay;
                }
                return false;
            }

            if (!MathExtensions.IsNullOrZero(customerId))
            {
                var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();

                if (customer.PalletServiceId.HasValue)
                {
                    return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoice ||
                           customer.PalletServiceId.Value == PalletMovementModel.PalletServicesInvoiceEndOfMonth ||
                           customer.PalletServiceId.Value == PalletMovementModel.PalletServicesReturnOrPay;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Uses the same resolution again and returns true only for the mixed service.
        /// </summary>
        private bool _isPalletServiceMixed(int customerId, int? destinationId)
        {
            if (!destinationId.IsNullOrZero())
            {
                var destination = DbContext.Destinations.Where(x => x.Id == destinationId).AsNoTracking().First();

                if (destination.PalletServiceFallBacksToDefault.HasValue)
                {
                    if (destination.PalletServiceFallBacksToDefault.Value)
                    {
                        var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();
                        if (customer.PalletServiceId.HasValue)
                        {
                            return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesMixed;
                        }
                        return false;
                    }
                }

                if (destination.PalletServiceId.HasValue)
                {
                    return destination.PalletServiceId.Value == PalletMovementModel.PalletServicesMixed;
                }
                return false;
            }

            if (!MathExtensions.IsNullOrZero(customerId))
            {
                var customer = DbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();

                if (customer.PalletServiceId.HasValue)
                {
                    return customer.PalletServiceId.Value == PalletMovementModel.PalletServicesMixed;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the edit control for this cost, passing saveCallback to it unchanged.
        /// </summary>
        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new PalletCostEditParams(this, saveCallback);
        }
    }

    /// <summary>
    /// One row of the pallet count table: an estimate quantity and its editable pallet count, which
    /// raises a change notification for binding.
    /// </summary>
    public class QuantityPalletCost : INotifyPropertyChangedExtension, INotifyPropertyChanged
    {
        public decimal Quantity { get; set; }

        private int _palletNumber;
        public int PalletNumber
        {
            get => _palletNumber;
            set
            {
                _palletNumber = value;
                NotifyPropertyChanged(nameof(PalletNumber));
            }
        }

        /// <summary>
        /// Parameterless constructor used by Clone's initializer. It leaves PalletNumber at zero
        /// until set.
        /// </summary>
        public QuantityPalletCost()
        {

        }

        public QuantityPalletCost(decimal quantity, decimal? quantityPerPallet)
        {
            Quantity = quantity;
            // Rounds up so a partial pallet counts as a whole: 500 at 240 per pallet gives
            // Ceiling(2.08) = 3. A missing or zero quantity per pallet gives 0, so the price
            // helpers then charge nothing for this row.
            PalletNumber = !quantityPerPallet.IsNullOrZero() ? Convert.ToInt32(Math.Ceiling(quantity / quantityPerPallet.Value)) : 0;
        }

        /// <summary>
        /// Copies only Quantity and PalletNumber. Handlers attached to PropertyChanged are not
        /// carried over to the copy.
        /// </summary>
        public QuantityPalletCost Clone()
        {
            return new QuantityPalletCost
            {
                Quantity = Quantity,
                PalletNumber = PalletNumber
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name when no argument is given. The PalletNumber
        /// setter passes the name explicitly.
        /// </summary>
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
