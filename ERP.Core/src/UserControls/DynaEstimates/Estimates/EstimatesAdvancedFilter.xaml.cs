using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimatesAdvancedFilter.xaml
    /// </summary>
    public partial class EstimatesAdvancedFilter : DynaUserControl
    {
        /// <summary>
        /// Advanced filter control for estimates with two ways to build it. The parameterless form
        /// inherits its data context, while the other wraps a given estimate filter view model.
        /// </summary>
        public EstimatesAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The passed filter view model is wrapped in a new advanced filter view model, which
        /// becomes this control's data context before the markup loads.
        /// </summary>
        public EstimatesAdvancedFilter(
            BaseFilterViewModel<EstimateModel, ERP.Database.Estimate> filterViewModel)
        {
            DataContext = new EstimatesAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
