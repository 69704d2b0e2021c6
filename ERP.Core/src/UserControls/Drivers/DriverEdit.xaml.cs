/*
 * Code-behind for editing a driver, which pairs the list view model with a driver id in a
 * DriverEditViewModel set as DataContext before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Drivers
{
    /// <summary>
    /// Logica di interazione per DriverEdit.xaml
    /// </summary>
    public partial class DriverEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unassigned.
        /// </summary>
        public DriverEdit()
        {
            InitializeComponent();
        }

        public DriverEdit(DriversEditableListViewModel editableListViewModel, int driverId)
        {
            DataContext = new DriverEditViewModel (editableListViewModel, driverId);
            InitializeComponent();
        }
    }
}
