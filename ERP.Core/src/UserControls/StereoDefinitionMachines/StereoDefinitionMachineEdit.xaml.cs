/*
 * Edit form for one StereoDefinitionMachineModel inside an inner editable list. The second
 * constructor gives both arguments to StereoDefinitionMachineEditViewModel as DataContext. The
 * first sets none, so the DataContext is inherited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionMachines
{
    public partial class StereoDefinitionMachineEdit : UserControl, DynaUserControl
    {
        public StereoDefinitionMachineEdit()
        {
            InitializeComponent();
        }
        public StereoDefinitionMachineEdit(
            BaseInnerEditableListViewModel<StereoDefinitionMachineModel, Database.StereoDefinitionMachine> innerEditableListViewModel,
            StereoDefinitionMachineModel entityModel
            )
        {
            DataContext = new StereoDefinitionMachineEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
