/*
 * Cost center editable list view. It creates its view model with a true flag before loading the
 * markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CostCenters;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCentersEditableList : UserControl
    {
        public CostCentersEditableList()
        {
            DataContext = new CostCentersEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
