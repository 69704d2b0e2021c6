using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The purchase price per unit of the finished good for one estimate quantity.
    /// </summary>
    public class PurchaseCatalogRowEstimate : INotifyPropertyChangedExtension
    {
        private decimal _valuePerUnit;

        public decimal Quantity { get; set; }

        public decimal ValuePerUnit
        {
            get { return _valuePerUnit; }
            set
            {
                _valuePerUnit = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The parameters of the finished good bought in: its supplier, the validity of the purchase
    /// catalogue it goes into, and the price per unit for each estimate quantity.
    /// </summary>
    public class FinishedGoodCostParams : CostParams
    {
        private int? _finishedGoodSupplierId;
        private DateTime _effectiveDate = DateTime.Today;
        private DateTime _expirationDate = new DateTime(2099, 12, 31);
        private List<PurchaseCatalogRowEstimate> _valuePerUnits;

        public EstimatesBuilder EstimatesBuilder { get; set; }

        public int? FinishedGoodSupplierId { get { return _finishedGoodSupplierId; } set { _finishedGoodSupplierId = value; NotifyPropertyChanged(); } }
        public DateTime EffectiveDate { get { return _effectiveDate; } set { _effectiveDate = value; NotifyPropertyChanged(); } }
        public DateTime ExpirationDate { get { return _expirationDate; } set { _expirationDate = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// One row per quantity of the builder's estimates: new quantities get a row, rows of
        /// quantities no longer there are dropped.
        /// </summary>
        public List<PurchaseCatalogRowEstimate> ValuePerUnits
        {
            get
            {
                if (_valuePerUnits == null) _valuePerUnits = new List<PurchaseCatalogRowEstimate>();
                var quantities = EstimatesBuilder.EstimateModels.Select(x => x.Entity.Quantity).ToList();
                _valuePerUnits.RemoveAll(x => !quantities.Contains(x.Quantity));
                _valuePerUnits.AddRange(quantities.Where(q => !_valuePerUnits.Any(x => x.Quantity == q)).Select(q => new PurchaseCatalogRowEstimate { Quantity = q }));
                return _valuePerUnits;
            }
            set
            {
                _valuePerUnits = value;
                NotifyPropertyChanged();
            }
        }

        public FinishedGoodCostParams(EstimatesBuilder estimatesBuilder)
        {
            EstimatesBuilder = estimatesBuilder;
        }
    }

    /// <summary>
    /// The finished good bought in (COMM): the quantity at the price per unit entered for it, else at
    /// the supplier's purchase catalogue price (the smallest tier covering the quantity).
    /// </summary>
    public class FinishedGoodCost : BaseCost
    {
        private FinishedGoodCostParams _params;

        public FinishedGoodCostParams Params => _params ??= new FinishedGoodCostParams(EstimatesBuilder);

        public override bool CanEditParams => true;

        public FinishedGoodCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var valuePerUnit = Params.ValuePerUnits.Where(x => x.Quantity == quantity).Select(x => x.ValuePerUnit).FirstOrDefault();
            if (valuePerUnit == 0 && Params.FinishedGoodSupplierId != null)
            {
                valuePerUnit = DbContext.PurchaseCatalogs
                    .Where(x => !x.IsDeleted && x.SupplierId == Params.FinishedGoodSupplierId && x.ProductId == Bom.ProductId
                                && DbFunctions.TruncateTime(x.EffectiveDate) <= date.Date && DbFunctions.TruncateTime(x.ExpirationDate) >= date.Date)
                    .SelectMany(x => x.PurchaseCatalogRows)
                    .Where(x => !x.IsDeleted && x.Quantity >= quantity)
                    .OrderBy(x => x.Quantity)
                    .Select(x => x.ValuePerUnit ?? 0)
                    .FirstOrDefault();
            }

            if (valuePerUnit == 0)
            {
                ErrorMessage = Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label;
            }

            return quantity * valuePerUnit;
        }
    }
}
