/*
 * Add form for a machine adjustment. One constructor only loads the XAML; the other first binds an
 * add view model built from the parent inner list and the model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineAdjustments
{
    public partial class MachineAdjustmentAdd : UserControl, DynaUserControl
    {
        public MachineAdjustmentAdd() {
            InitializeComponent();
        }

        public MachineAdjustmentAdd(MachineAdjustmentsInnerEditableListViewModel innerEditableListViewModel, MachineAdjustmentModel model) {
            // Set before InitializeComponent so the elements inherit it as soon as they are
            // created.
            DataContext = new MachineAdjustmentAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
