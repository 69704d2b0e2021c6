/*
 * Cost center edit form. Its view model receives the owning editable list's view model and the id
 * of the cost center to edit.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.Models;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCenterEdit : UserControl
    {
        public CostCenterEdit(CostCentersEditableListViewModel editableListViewModel, int costCenterId)
        {
            DataContext = new CostCenterEditViewModel(editableListViewModel, costCenterId);

            InitializeComponent();
        }
    }
}
