/*
 * Advanced filter control for estimate views. It either inherits its data context or builds one
 * around the estimates view filter view model it is given.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.EstimatesViews;
using ERP.Domain;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimatesViewAdvancedFilter.xaml
    /// </summary>
    public partial class EstimatesViewAdvancedFilter : DynaUserControl
    {
        public EstimatesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The supplied filter view model is passed into a new advanced view model, and that view
        /// model is set before InitializeComponent so bindings resolve immediately.
        /// </summary>
        public EstimatesViewAdvancedFilter(EstimatesViewFilterViewModel filterViewModel)
        {
            DataContext = new EstimatesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
