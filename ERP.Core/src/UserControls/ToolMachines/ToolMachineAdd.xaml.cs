/*
 * Add form for a tool machine; the two-argument constructor builds a ToolMachineAddViewModel from
 * a generic inner list view model over ToolMachineModel and ToolMachine plus the model, and the
 * parameterless one only loads the XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.ToolMachines
{
    /// <summary>
    /// Lógica de interacción para ToolMachineAdd.xaml
    /// </summary>
    public partial class ToolMachineAdd : UserControl, DynaUserControl
    {
        public ToolMachineAdd()
        {
            InitializeComponent();
        }

        public ToolMachineAdd(BaseInnerEditableListViewModel<ToolMachineModel, ToolMachine> innerEditableListViewModel, ToolMachineModel entityModel)
        {
            // DataContext precedes InitializeComponent so bindings attach to the view model while
            // the XAML loads.
            DataContext = new ToolMachineAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
