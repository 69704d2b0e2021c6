using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Estimates;
using EstimateParams = ERP.Domain.Estimates.Classes.EstimateParams;

namespace ERP.Core.ViewModels.Estimates
{
    /// <summary>
    /// The parameters the hub's next lots start from, as its screen shows them.
    /// </summary>
    public class EstimateParamsWrapper : BaseViewModel
    {
        public EstimateParamsWrapper(EstimateParams estimateParams) : base(false)
        {
            EstimateParams = estimateParams;
        }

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
        /// Links the raw-material parameters and machine steps back to the parameters (read
        /// parameters come without those links).
        /// </summary>
        public Task Init()
        {
            EstimateParamsHelper.InitRawMaterialParamsAfterDeserialize(EstimateParams);
            NotifyPropertyChanged(nameof(EstimateParams));
            return Task.CompletedTask;
        }
    }
}
