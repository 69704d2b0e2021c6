using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// The parameters of the production-and-setup cost are those of its production part: saving
    /// saves them.
    /// </summary>
    public class SpecialProductionStartupCostEditParamsViewModel : BaseViewModel, ICostEditParamsViewModel
    {
        public BaseProductionCostEditParamsViewModel ProductionCostEditParamsViewModel { get; }

        public SpecialProductionStartupCostEditParamsViewModel(BaseProductionCostEditParamsViewModel productionCostEditParamsViewModel) : base(false)
        {
            ProductionCostEditParamsViewModel = productionCostEditParamsViewModel;
        }

        public DelegateCommand SaveCommand => ProductionCostEditParamsViewModel.SaveCommand;

        public void OnOpen() => ProductionCostEditParamsViewModel.OnOpen();

        /// <summary>
        /// The production part saves and closes the window this view is shown in.
        /// </summary>
        public override void OnWindowSet()
        {
            base.OnWindowSet();
            ProductionCostEditParamsViewModel.Window = Window;
        }
    }
}
