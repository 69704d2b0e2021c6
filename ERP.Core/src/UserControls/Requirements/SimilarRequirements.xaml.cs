/*
 * Code-behind for listing similar requirements: the caller's SimilarRequirementItem list goes into
 * a new SimilarRequirementsViewModel, which becomes the DataContext before the XAML loads.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Requirements;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class SimilarRequirements : UserControl
    {
        public SimilarRequirements(List<SimilarRequirementItem> similarRequirementItems)
        {
            DataContext = new SimilarRequirementsViewModel(similarRequirementItems);
            InitializeComponent();
        }
    }
}
