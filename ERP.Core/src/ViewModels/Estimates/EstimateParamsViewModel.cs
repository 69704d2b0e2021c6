using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Estimates.Classes;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;
using EstimateHelper = ERP.Domain.Estimates.EstimateHelper;
using EstimateParams = ERP.Domain.Estimates.Classes.EstimateParams;

namespace ERP.Core.ViewModels.Estimates
{
    /// <summary>
    /// The parameters of one estimate of a hub, to be changed: saving works the estimate out again
    /// from them, or adds them to the hub as a new lot when they belong to no estimate yet.
    /// </summary>
    public class EstimateParamsViewModel : BaseViewModel
    {
        public EstimateParamsViewModel(EstimateHub estimateHub) : base(false)
        {
            EstimateHub = estimateHub;
        }

        public EstimateParamsViewModel(EstimateHub estimateHub, EstimateResultItem estimateResultItem) : this(estimateHub)
        {
            EstimateResultItem = estimateResultItem;
            EstimateParams = estimateResultItem?.Params;
        }

        public EstimateParamsViewModel(EstimateHub estimateHub, EstimateParams estimateParams) : this(estimateHub)
        {
            EstimateParams = estimateParams;
        }

        public EstimateHub EstimateHub { get; }

        /// <summary>
        /// Shows the parameters given (built or read for the estimate after the view opened).
        /// </summary>
        public Task Initialize(EstimateParams estimateParams)
        {
            ERP.Domain.Estimates.EstimateParamsHelper.InitRawMaterialParamsAfterDeserialize(estimateParams);
            EstimateParams = estimateParams;
            return Task.CompletedTask;
        }

        public EstimateResultItem EstimateResultItem { get; }

        private EstimateParams _estimateParams;

        public EstimateParams EstimateParams
        {
            get { return _estimateParams; }
            set
            {
                _estimateParams = value;
                NotifyPropertyChanged(nameof(EstimateParams));
            }
        }

        /// <summary>
        /// Whether the changes go on to the other estimates of the same multi-BOM job.
        /// </summary>
        public bool ApplyMultiBomJobCopy { get; set; }

        /// <summary>
        /// Whether the hub's structure lines were built again while the parameters were changed.
        /// </summary>
        public bool HasChangedStructure { get; set; }

        /// <summary>
        /// Set by the opener to forbid (false) saving from this view.
        /// </summary>
        public bool? CustomCanUserSave { get; set; }

        public bool CanUserSave => CustomCanUserSave ?? true;

        private DelegateCommand _saveCommand;

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(async param => await Save(), param => CanUserSave && EstimateParams != null);

        private async Task Save()
        {
            if (EstimateResultItem != null)
            {
                await Task.Run(() => EstimateHelper.Calculate(EstimateResultItem, EstimateHub.EstimateStructureItems));
            }
            else
            {
                await EstimateHub.AddLotAsync(EstimateParams);
            }

            Window?.Close();
        }
    }
}
