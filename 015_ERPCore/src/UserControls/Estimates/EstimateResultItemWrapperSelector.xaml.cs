using ERP.Core.ViewModels.Estimates;
using ERP.Domain.Estimates;
using System.Collections.ObjectModel;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateResultItemWrapperSelector.xaml
    /// </summary>
    public partial class EstimateResultItemWrapperSelector
    {
        public EstimateResultItemWrapperSelector(ObservableCollection<EstimateResultItemWrapper> estimateResultItemWrappers, bool shouldValidate = true, EstimateHub estimateHub = null)
        {
            InitializeComponent();
            // The view model is created here, and the helper reads it back from the window's
            // DataContext to collect the result.
            DataContext = new EstimateResultItemWrapperSelectorViewModel(estimateResultItemWrappers, shouldValidate, estimateHub);
        }
    }
}
