using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The parameters of the bought corrugated sheet: the catalogue supplier, and a price entered per
    /// estimate quantity (per sheet or per m²) that takes the place of the catalogue's.
    /// </summary>
    public class CorrugatedSheetCostParams : CostParams
    {
        private int? _qualityCatalogSupplierId;
        private ObservableCollection<CorrugatedSheetPrice> _corrugatedSheetPrices;

        public EstimatesBuilder EstimatesBuilder { get; set; }

        public int? QualityCatalogSupplierId
        {
            get { return _qualityCatalogSupplierId; }
            set
            {
                _qualityCatalogSupplierId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// One price per quantity of the builder's estimates: quantities added to the builder get a
        /// row, rows of quantities no longer there are dropped.
        /// </summary>
        public ObservableCollection<CorrugatedSheetPrice> CorrugatedSheetPrices
        {
            get
            {
                if (_corrugatedSheetPrices == null) _corrugatedSheetPrices = new ObservableCollection<CorrugatedSheetPrice>();
                var quantities = EstimatesBuilder.EstimateModels.Select(x => x.Entity.Quantity).ToList();
                foreach (var quantity in quantities.Where(q => !_corrugatedSheetPrices.Any(x => x.Quantity == q)))
                {
                    _corrugatedSheetPrices.Add(new CorrugatedSheetPrice(quantity, EstimatesBuilder.Bom.BomDetail?.ProductionQualityId, () => QualityCatalogSupplierId = null));
                }
                foreach (var price in _corrugatedSheetPrices.Where(x => !quantities.Contains(x.Quantity)).ToList())
                {
                    _corrugatedSheetPrices.Remove(price);
                }
                return _corrugatedSheetPrices;
            }
            set
            {
                _corrugatedSheetPrices = new ObservableCollection<CorrugatedSheetPrice>(value.Select(x => x.Clone()));
                NotifyPropertyChanged();
            }
        }

        public CorrugatedSheetCostParams(EstimatesBuilder estimatesBuilder)
        {
            EstimatesBuilder = estimatesBuilder;
        }
    }

    /// <summary>
    /// The cost of the corrugated sheets bought to make the product (when it is not made on a
    /// corrugator): the sheets the BOM takes in for the quantity, at the price entered for the
    /// quantity, else at the supplier's quality catalogue price per m².
    /// </summary>
    public class CorrugatedSheetCost : BaseCost
    {
        private CorrugatedSheetCostParams _params;

        public CorrugatedSheetCostParams Params => _params ??= new CorrugatedSheetCostParams(EstimatesBuilder);

        public override bool CanEditParams => true;

        public CorrugatedSheetCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new CorrugatedSheetCostEditParams(this, saveCallback);
        }

        /// <summary>
        /// True for products not marketed, with a production quality, whose sheets the customer does
        /// not supply and whose routing has no corrugator (the sheets are bought, not made).
        /// </summary>
        public static bool ShouldCalculate(bool isMarketed, Bom bom, ErpDatabaseContainer dbContext, int? qualityId = null)
        {
            if (isMarketed || bom?.BomDetail == null) return false;
            if ((qualityId ?? bom.BomDetail.ProductionQualityId).IsNullOrZero()) return false;

            int customerSuppliedSheetAvailabilityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied");
            if (bom.BomDetail.SheetAvailabilityId == customerSuppliedSheetAvailabilityTypeId) return false;

            var corrugatorGroupIds = new[]
            {
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator"),
                AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator")
            };
            var machineIds = bom.BomComponents.Where(x => x.BomRouting != null && !x.IsDeleted).Select(x => x.BomRouting.MachineId).ToList();
            return !dbContext.Machines.Any(x => machineIds.Contains(x.Id) && corrugatorGroupIds.Contains(x.MachineGroupId));
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            if (!ShouldCalculate(isMarketed, Bom, DbContext, qualityId)) return 0;

            var sheets = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true);
            var price = Params.CorrugatedSheetPrices.FirstOrDefault(x => x.Quantity == quantity);
            if (price != null && !price.CostPerUnit.IsNullOrZero()) return sheets * price.CostPerUnit.Value;
            if (price != null && !price.CostPerM2.IsNullOrZero()) return sheets * Bom.BomDetail.M2Sheet * price.CostPerM2.Value;

            var productionQualityId = qualityId ?? Bom.BomDetail.ProductionQualityId;
            var catalog = Params.QualityCatalogSupplierId.IsNullOrZero() ? null
                : CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(DbContext, productionQualityId, Params.QualityCatalogSupplierId.Value, sheets, null, Bom.BomDetail.SheetLength, Bom.BomDetail.M2Sheet, date, date);
            if (catalog == null || catalog.CurrentPriceM2 == 0)
            {
                ErrorMessage = Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label;
                return 0;
            }

            return sheets * Bom.BomDetail.M2Sheet * catalog.CurrentPriceM2;
        }
    }
}
