using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs.Base
{
    using ERP.Core.Models;
    using System;

    /// <summary>
    /// Classe base virtuale per tutti i costi di tutti i componenti di un preventivo.<br />
    /// </summary>
    public abstract class BaseCost : ERP.Core.ViewModels.Base.BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Null until the first calculation; after Calculate it is always at least an empty string.
        /// </summary>
        private string _errorMessage = null;
        /// <summary>
        /// Created lazily by DynamicPrices, so readers never see null.
        /// </summary>
        private List<DynamicPrice> _dynamicPrices = null;

        #endregion

        #region Properties

        /// <summary>
        /// Builder generale del preventivo
        /// </summary>
        public virtual EstimatesBuilder EstimatesBuilder { get; set; } = null;

        /// <summary>
        /// ModelBom del dynaEstimatesBuilder
        /// </summary>
        public virtual Bom Bom { get { return EstimatesBuilder.Bom; } }

        /// <summary>
        /// true se il calcolo va fatto sul grossAmount estimateDetail, false se va fatto sul grossPrice
        /// </summary>
        public virtual bool ShouldCalculateOnGrossAmount { get { return false; } }

        /// <summary>
        /// Indica se il sotto componente può essere editato
        /// </summary>
        public virtual bool CanEditParams { get { return false; } }

        /// <summary>
        /// Indica se il sotto componente può essere aperto
        /// </summary>
        public virtual bool CanOpenInfos { get { return false; } }

        /// <summary>
        /// Messaggio che riporta eventuali errori sul sotto componente.
        /// </summary>
        public string ErrorMessage
        {
            // Returns null until Calculate or the setter has run.
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                // Raised on every assignment, even when the value is unchanged.
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Elenco recordId della tabella dinamica utilizzati per effettuare il calcolo del prezzo dinamico
        /// </summary>
        public List<DynamicPrice> DynamicPrices { get { if (_dynamicPrices == null) _dynamicPrices = new List<DynamicPrice>(); return _dynamicPrices; } }

        /// <summary>
        /// Identifico che è stato premuto il tasto "Definisci prezzo", allora mi basta il DynamicPrices
        /// </summary>
        public bool TakeOnlyDynamicPrices { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="estimatesBuilder"></param>
        public BaseCost(EstimatesBuilder estimatesBuilder) : base()
        {
            // EstimatesBuilder must be assigned before InitializeCost runs, because overrides and
            // the Bom property read it; InitializeCost is a virtual call from the base
            // constructor, so it runs before any field initializers in the derived constructor
            // body.
            this.EstimatesBuilder = estimatesBuilder;
            this.InitializeCost();
        }

        /// <summary>
        /// Può essere usato per inizializzare particolari parametri di tipo ERP.Core all'interno del sotto componente specifico di derivazione.
        /// </summary>
        public virtual void InitializeCost() { }

        #endregion

        #region Calculate

        /// <summary>
        /// Calcola il prezzo/importo del costo in base alla logica implementata dall'override.
        /// </summary>
        /// <param name="estimate">Il modello di dominio Estimate con i parametri di preventivazione</param>
        /// <returns>Il prezzo/importo calcolato dalle regole di calcolo sovrascritte.</returns>
        public decimal Calculate(Estimate estimate, decimal currentTotalCost = 0, bool isReversed = false)
        {
            // The error text is cleared before every calculation, so a message left by a previous
            // run never survives; _calculate may set a new one and the change is notified to the
            // UI.
            ErrorMessage = string.Empty;
            // Unpacks the Estimate into the flat parameter list; the order must match the
            // _calculate signature, since several int? and decimal arguments sit next to each
            // other and a swap would still compile.
            return this._calculate(estimate.IsMarketed, estimate.CostId, estimate.Quantity, estimate.Date, estimate.CustomerId, estimate.DestinationId, currentTotalCost, isReversed, estimate.ProductionQualityId, estimate.TrayAssemblySupplierId);
        }

        /// <summary>
        /// Overload del metodo per il set precedente
        /// </summary>
        /// <param name="isMarketed"></param>
        /// <param name="costId"></param>
        /// <param name="quantity"></param>
        /// <param name="date"></param>
        /// <param name="customerId"></param>
        /// <param name="destinationId"></param>
        /// <param name="currentTotalCost">Il totale dei costi calcolati fino al momento corrente (il totale del preventivo) - utilizzato principalmente dal costo AGGCRT</param>
        /// <returns></returns>
        public decimal Calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // Same reset as the other overload; both entry points must keep it so that stale
            // errors never show.
            ErrorMessage = string.Empty;
            return this._calculate(isMarketed, costId, quantity, date, customerId, destinationId, currentTotalCost, isReversed, qualityId, trayAssemblySupplierId);
        }

        /// <summary>
        /// Each cost code implements its own rule here; currentTotalCost is the running total of
        /// the costs already computed in the estimate, so the order in which costs are calculated
        /// changes the result for costs that depend on it.
        /// </summary>
        protected abstract decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null);

        #endregion

        #region Update

        /// <summary>
        /// Usato dal StereoCost e dal PaperCost per aggiornare prezzo e-o importo dell'estimateDetailModel tenendo conto anche dei margine di scarto.
        /// </summary>
        /// <param name="estimate"></param>
        public virtual void UpdateEstimateParams(Estimate estimate) { }

        #endregion

        #region User Controls

        /// <summary>
        /// Restituisce lo UserControl che gestisce la modifica dei parametri per il sotto componente corrente.
        /// </summary>
        /// <param name="saveCallback">Metodo di callback da chiamare per confermare le modifiche nei parametri</param>
        /// <returns>Lo UserControl contenente l'interfaccia di modifica dei parametri.</returns>
        /// <exception cref="NotSupportedException">Viene lanciata l'eccezione se lo UserControl di modifica viene richiesto su un sotto componente per cui non è prevista.</exception>
        public virtual UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            // Callers must check CanEditParams first; the base returns false and throws here, and
            // an override has to change both together.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Restituisce lo UserControl che visualizza informazioni relative a questo sotto componente di preventivazione
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">Viene lanciata l'eccezione se lo UserControl che mostra le infoinazioni non è previsto in base alla regola di calcolo corrente.</exception>
        public virtual UserControl GetInfosUserControl()
        {
            // Paired with CanOpenInfos in the same way: override both or neither.
            throw new NotSupportedException();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Restituisce un'istanza della classe che contiene la logica di calcolo del prezzo per il componente.
        /// </summary>
        /// <returns>Un'istanza sottoclasse specializzata rispetto all'oggetto di logica richiesto.</returns>
        public static BaseCost GetCostClass(DynaEstimateStructureDetailModel estimateStructureDetailModel, EstimatesBuilder estimatesBuilder, EstimateModel estimateModel, List<DynaEstimateStructureDetailModel> estimateStructureDetailModels)
        {
            // An entry flagged IsDynamicCost always maps to DynamicCost under the "DYNA" key,
            // whatever its Cost.Code, so a cost whose own code is "DYNA" lands there too;
            // otherwise Entity.Cost must be loaded or this throws.
            switch ( estimateStructureDetailModel.IsDynamicCost ? "DYNA" : estimateStructureDetailModel.Entity.Cost.Code)
            {
                case "CARTA":
                    return new PaperCost(estimatesBuilder);
                case "AGGCARTA":
                    return new PaperAdditionalCost(estimatesBuilder);
                case "CRTINO":
                    return new FoldingCartonCost(estimatesBuilder);
                case "CRT":
                    return new CorrugatedSheetCost(estimatesBuilder);
                case "AGGCRT":
                    return new CorrugatedSheetExtraCost(estimatesBuilder, estimateStructureDetailModel.Entity);
                case "CRTW":
                    return new CorrugatedSheetWasteCost(estimatesBuilder);
                case "FIXPROD":
                    return new FixProductionCost(estimatesBuilder);
                case "VARPROD":
                    return new VariableProductionCost(estimatesBuilder);
                case "AMMPROD":
                    return new AmortizationProductionCost(estimatesBuilder);
                case "FIXAVV":
                    return new FixStartupCost(estimatesBuilder);
                case "VARAVV":
                    return new VariableStartupCost(estimatesBuilder);
                case "AMMAVV":
                    return new AmortizationStartupCost(estimatesBuilder);
                case "DISC1":
                    return new Discount1Cost(estimatesBuilder);
                case "DISC2":
                    return new Discount2Cost(estimatesBuilder);
                case "SLSCMM":
                    return new SalesAgentCommissionCost(estimatesBuilder);
                case "TRSP":
                    return new TransportCost(estimatesBuilder);
                case "MATMAC":
                    return new MachineMaterialsCost(estimatesBuilder);
                case "VAT":
                    return new VatCost(estimatesBuilder);
                case "CTT":
                    return new CutterCost(estimatesBuilder);
                case "STR":
                    return new StereoCost(estimatesBuilder);
                case "PLT":
                    return new PalletCost(estimatesBuilder);
                case "COMM":
                    return new FinishedGoodCost(estimatesBuilder);
                case "REB":
                    return new RebateCost(estimatesBuilder);
                case "DYNA":
                    // A missing DynamicCostValue becomes 0 through GetValueOrDefault, so a dynamic
                    // cost with no value set still builds and starts from zero.
                    return new DynamicCost(estimatesBuilder, estimateStructureDetailModel.Entity.DynamicCostValue.GetValueOrDefault());
                case "DYNS":
                    // DYNS takes only the estimate details not flagged IsDeleted; the query is
                    // deferred, so it is evaluated each time DynamicDiscountCost enumerates it,
                    // not here.
                    return new DynamicDiscountCost(estimatesBuilder, estimateStructureDetailModel, estimateModel.Entity.EstimateDetails.Where(x => !x.IsDeleted), estimateStructureDetailModels);
                case "FIXCAT":
                    return new FixProductCategoryCost(estimatesBuilder);
                case "SUBW":
                    return new SubcontractorWorkCost(estimatesBuilder);
                case "EZSUBW":
                    // Same rule as DYNA: a null DynamicCostValue is passed as 0.
                    return new EasySubcontractorWorkCost(estimatesBuilder, estimateStructureDetailModel.Entity.DynamicCostValue.GetValueOrDefault());
                case "SPECPRODAVV":
                    return new SpecialProductionStartupCost(estimatesBuilder);
                case "CDMM":
                    return new TrayAssemblyAssemblyCost(estimatesBuilder);
                case "CDMT":
                    return new TrayAssemblyTransportCost(estimatesBuilder);
                case "MRK":
                    return new MarkUpCost(estimatesBuilder, estimateStructureDetailModel);
                case "FIN":
                    return new FinancialCost(estimatesBuilder, estimateStructureDetailModel);
                case "TRIPAGG":
                    return new TripAdditionalCost(estimatesBuilder);
                // An unknown cost code yields null rather than an exception, so callers must check
                // the result before calling Calculate or reading any property.
                default:
                    return null;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Effettua il purge dei dati suv cui si basano i calcoli di alcuni sotto-componenti di estimateModel
        /// </summary>
        /// <param name="estimateModel"></param>
        public void Purge(EstimateModel estimateModel)
        {
            //Rigenero la lista dei estimateDetails della DynamicDiscountCost perchè a seconda della tecnica di cacolo selezionata cambia il criterio di selezione degli estimateDetails
            if (this is DynamicDiscountCost)
                (this as DynamicDiscountCost).EstimateDetails = estimateModel.Entity.EstimateDetails.Where(x => !x.IsDeleted);
        }

        #endregion
    }
}
