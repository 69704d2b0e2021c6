using ERP.Core.ViewModels.Estimates;
using ERP.Domain.Estimates;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateResultItemWrapperSelector.xaml
    /// </summary>
    public partial class EstimateResultItemWrapperSelector : UserControl
    {
        public EstimateResultItemWrapperSelector(ObservableCollection<EstimateResultItemWrapper> estimateResultItemWrappers, bool shouldValidate = true, global::ERP.Domain.Estimates.EstimateHub estimateHub = null)
        {
            // The view model is assigned before InitializeComponent, so the XAML's bindings find
            // it as soon as they are created. The helper reads it back from the window's
            // DataContext to collect the result.
            this.DataContext = new EstimateResultItemWrapperSelectorViewModel(estimateResultItemWrappers, shouldValidate, estimateHub);
            
            InitializeComponent();
        }
    }
}
