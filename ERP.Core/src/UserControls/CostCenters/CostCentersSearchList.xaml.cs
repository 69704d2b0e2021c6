/*
 * Cost center search list that is also a DynaUserControl. The parameterless constructor only loads
 * the markup. The other constructor sets a view model from a cost center id and an optional host
 * window, which is null by default.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCentersSearchList : UserControl, DynaUserControl
    {
        public CostCentersSearchList()
        {
            InitializeComponent();
        }

        public CostCentersSearchList(int costCenterId, DynaWindow dynaWindow = null)
        {
            DataContext = new CostCentersSearchListViewModel(costCenterId, dynaWindow);

            InitializeComponent();
        }
    }
}
