/*
 * Cost center selector that is also a DynaUserControl. Its view model receives the selector item
 * and an int callback before the markup loads.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CostCenters;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCentersSelector : UserControl, DynaUserControl
    {
        public CostCentersSelector(CostCentersSelectorItem costCentersSelectorItem, Action<int> updateAction)
        {
            DataContext = new CostCenterSelectorViewModel(costCentersSelectorItem, updateAction);

            InitializeComponent();
        }
    }
}
