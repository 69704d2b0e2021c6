using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.Builder;

namespace ERP.Core.ViewModels.DynaEstimates.EditTotals
{
    /// <summary>
    /// Edits the last total of every lot of the builder: on save, each changed total is reached by
    /// handing the difference to the lot's last margin, as the builder does for an edited total.
    /// </summary>
    public class EstimatesEditLastTotalViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;

        public EstimatesEditLastTotalViewModel(EstimatesBuilder estimatesBuilder, int lastTotalId) : base(false)
        {
            EstimatesBuilder = estimatesBuilder;
            LastTotalId = lastTotalId;
            Lots = estimatesBuilder.EstimateModels.Select(x => new EstimateLastTotal(x, lastTotalId)).ToList();
        }

        public EstimatesBuilder EstimatesBuilder { get; }

        public int LastTotalId { get; }

        public List<EstimateLastTotal> Lots { get; }

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save());

        private void Save()
        {
            foreach (var lot in Lots.Where(x => x.Detail != null && x.Total != x.Detail.Price))
            {
                EstimatesBuilder.UpdateEstimateDetailsFromTotal(lot.EstimateModel, new EstimateDetailModel(lot.Detail), lot.Total - lot.Detail.Price);
            }

            Window?.Close();
        }
    }

    /// <summary>
    /// One lot with its last total, as entered.
    /// </summary>
    public class EstimateLastTotal
    {
        public EstimateLastTotal(EstimateModel estimateModel, int lastTotalId)
        {
            EstimateModel = estimateModel;
            Detail = estimateModel.Entity.EstimateDetails.FirstOrDefault(x => !x.IsDeleted && x.EstimateStructureDetailId == lastTotalId && !x.DynamicTableRecordId.HasValue);
            Total = Detail?.Price ?? 0;
        }

        public EstimateModel EstimateModel { get; }

        public Database.EstimateDetail Detail { get; }

        public decimal Quantity => EstimateModel.Entity.Quantity;

        public decimal Total { get; set; }
    }
}
