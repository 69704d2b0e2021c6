/*
 * Shows the editable machine list by creating its list view model and then loading the XAML that
 * binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.Machines
{
    /// <summary>
    /// Interaction logic for MachineEditableList.xaml
    /// </summary>
    public partial class MachinesEditableList : UserControl, DynaUserControl
    {
        public MachinesEditableList()
        {
            // A fresh list view model is created for each control instance, so the view model's
            // state is not shared between instances.
            DataContext = new MachinesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
