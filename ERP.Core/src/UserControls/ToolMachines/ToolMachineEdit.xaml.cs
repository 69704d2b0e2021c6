/*
 * Edit form for a tool machine, built like the add form: the same generic inner list view model
 * and a ToolMachineModel go to a ToolMachineEditViewModel, and the parameterless constructor
 * leaves DataContext unset.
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
    /// Lógica de interacción para ToolMachineEdit.xaml
    /// </summary>
    public partial class ToolMachineEdit : UserControl, DynaUserControl
    {

        public ToolMachineEdit()
        {
            InitializeComponent();
        }

        public ToolMachineEdit(BaseInnerEditableListViewModel<ToolMachineModel, ToolMachine> innerEditableListViewModel, ToolMachineModel entityModel)
        {
            // Unlike the pallet schema and wrapping type edit forms, this one receives the model
            // itself rather than an id.
            DataContext = new ToolMachineEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

    }
}
