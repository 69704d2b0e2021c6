/*
 * Cost center add form. Its view model is built from the owning editable list's view model and the
 * given model before the markup loads.
 */
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.Models;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCenterAdd : UserControl
    {
        public CostCenterAdd(CostCentersEditableListViewModel editableListViewModel, CostCenterModel model)
        {
            DataContext = new CostCenterAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
