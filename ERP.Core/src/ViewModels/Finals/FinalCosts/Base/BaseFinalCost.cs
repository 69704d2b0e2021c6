/*
 * Defines the common base for final-cost calculators and a factory that picks the concrete
 * calculator from a cost code. Each calculator is bound to an estimate and a production order row.
 * Callers get an instance from GetFinalCostClass, then call Calculate with a quantity, a customer
 * id and the running total so far. Some calculators use only that running total. Calculators that
 * produce per-record amounts collect them in DynamicPrices.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Finals.FinalCosts.Base
{
    public abstract class BaseFinalCost : BaseViewModel
    {
        private List<DynamicPrice> _dynamicPrices = null;

        public virtual EstimateModel EstimateModel { get; set; }

        public virtual int ProductionOrderRowId { get; set; }

        /// <summary>
        /// Definire a true se i valori di costo sono dinamici rispetto al totale
        /// </summary>
        public virtual bool CanOpenInfos { get { return false; } }

        public List<DynamicPrice> DynamicPrices
        {
            // Creates the list on first read, so callers never see null. The overrides that fill
            // it append without clearing, so calling Calculate twice on one instance adds a second
            // set of entries.
            get { return _dynamicPrices = _dynamicPrices ?? new List<DynamicPrice>(); }
        }

        /// <summary>
        /// InitializeCost runs here, after both properties are set but before any derived
        /// constructor body. An override therefore cannot rely on values a subclass assigns in its
        /// own constructor, such as the structure detail in MachineMaterialsFinalCost.
        /// </summary>
        public BaseFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(true)
        {
            EstimateModel = estimateModel;
            ProductionOrderRowId = productionOrderRowId;
            InitializeCost();
        }

        /// <summary>
        /// currentTotalCost defaults to zero. The VAT and commission calculators work as a share of
        /// the running total, so they return zero when it is left at the default.
        /// </summary>
        public abstract decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0);

        public virtual void InitializeCost()
        {
        }

        public virtual void UpdateFinalParams(ERP.Database.Final final)
        {
        }

        /// <summary>
        /// Throws unless a subclass overrides it. The base CanOpenInfos returns false.
        /// </summary>
        public virtual UserControl GetInfosUserControl() { throw new NotImplementedException(); }

        public static BaseFinalCost GetFinalCostClass(DynaEstimateStructureDetailModel estimateStructureDetailModel,
            EstimateModel estimateModel, int productionOrderRowId)
        {
            // Reads the code through Entity.Cost, so a detail without an entity or cost throws
            // before the switch. Matching is exact and case-sensitive, and an unrecognised code
            // returns null, so callers must check the result. Only the MATMAC and DYNS calculators
            // also receive the structure detail.
            switch (estimateStructureDetailModel.Entity.Cost.Code)
            {
                case "CARTA":
                    return new PaperFinalCost(estimateModel, productionOrderRowId);
                case "AGGCARTA":
                    return new PaperAdditionalFinalCost(estimateModel, productionOrderRowId);
                case "CRTINO":
                    return new FoldingCartonFinalCost(estimateModel, productionOrderRowId);
                case "CRT":
                    return new CorrugatedSheetFinalCost(estimateModel, productionOrderRowId);
                case "FIXPROD":
                    return new FixProductionFinalCost(estimateModel, productionOrderRowId);
                case "VARPROD":
                    return new VariableProductionFinalCost(estimateModel, productionOrderRowId);
                case "AMMPROD":
                    return new AmortizationProductionFinalCost(estimateModel, productionOrderRowId);
                case "FIXAVV":
                    return new FixStartupFinalCost(estimateModel, productionOrderRowId);
                case "VARAVV":
                    return new VariableStartupFinalCost(estimateModel, productionOrderRowId);
                case "AMMAVV":
                    return new AmortizationStartupFinalCost(estimateModel, productionOrderRowId);
                case "TRSP":
                    return new TransportFinalCost(estimateModel, productionOrderRowId);
                case "MATMAC":
                    return new MachineMaterialsFinalCost(estimateModel, productionOrderRowId, estimateStructureDetailModel);
                case "CTT":
                    return new CutterFinalCost(estimateModel, productionOrderRowId);
                case "STR":
                    return new StereoFinalCost(estimateModel, productionOrderRowId);
                case "PLT":
                    return new PalletFinalCost(estimateModel, productionOrderRowId);
                case "VAT":
                    return new VatFinalCost(estimateModel, productionOrderRowId);
                case "DYNS":
                    return new DynamicDiscountFinalCost(estimateModel, productionOrderRowId, estimateStructureDetailModel);
                case "DISC1":
                    return new Discount1FinalCost(estimateModel, productionOrderRowId);
                case "DISC2":
                    return new Discount2FinalCost(estimateModel, productionOrderRowId);
                case "SLSCMM":
                    return new SalesAgentCommissionFinalCost(estimateModel, productionOrderRowId);
                case "COMM":
                    return new FinishedGoodFinalCost(estimateModel, productionOrderRowId);
                default:
                    return null;
            }
        }
    }
}
