/*
 * Cost center tree view. It sets a new tree view model as DataContext before loading its markup.
 */
using ERP.Core.ViewModels.CostCenters;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCentersTreeView : UserControl
    {
        public CostCentersTreeView()
        {
            DataContext = new CostCentersTreeViewViewModel();

            InitializeComponent();
        }
    }
}
