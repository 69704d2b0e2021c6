/*
 * OnOpen copies the four transport values from TransportCost.Params into a working
 * TransportCostParams. OnSave writes them back field by field, so the cost itself changes only
 * when OnSave runs.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the transport cost's parameters (carrier, vehicle type, overwritten distance and
    /// amount) on a working copy; the cost is updated only on save.
    /// </summary>
    public class TransportCostEditParamsViewModel : BaseCostEditParamsViewModel<TransportCost>
    {
        private TransportCostParams _params;
        public TransportCostParams Params => _params ??= new TransportCostParams();

        public TransportCostEditParamsViewModel(TransportCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            // Every open starts from the cost's current values and discards any unsaved edits from
            // a previous open.
            Params.TransportCostSupplierId = Cost.Params.TransportCostSupplierId;
            Params.VehicleTypeId = Cost.Params.VehicleTypeId;
            Params.OverwrittenDistance = Cost.Params.OverwrittenDistance;
            Params.OverwrittenTransportCost = Cost.Params.OverwrittenTransportCost;
        }

        public override void OnSave()
        {
            // A field added to TransportCostParams must be copied here and in OnOpen, or its edits
            // are lost.
            Cost.Params.TransportCostSupplierId = Params.TransportCostSupplierId;
            Cost.Params.VehicleTypeId = Params.VehicleTypeId;
            Cost.Params.OverwrittenDistance = Params.OverwrittenDistance;
            Cost.Params.OverwrittenTransportCost = Params.OverwrittenTransportCost;
        }
    }
}
