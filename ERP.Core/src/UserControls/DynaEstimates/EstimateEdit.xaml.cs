/*
 * Editing view for estimates; the constructor taking an id builds an estimates builder view model
 * before loading the markup, so bindings see it from the start.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels.DynaEstimates;

    public partial class EstimateEdit
    {
        public EstimateEdit()
        {
            InitializeComponent();
        }

        public EstimateEdit(int estimateId, List<int> estimateIds = null)
        {
            DataContext = new EstimatesBuilderViewModel(estimateId, estimateIds);
            InitializeComponent();
        }
    }
}
