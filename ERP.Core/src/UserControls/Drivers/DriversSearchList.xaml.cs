/*
 * Code-behind for a driver search list control. One constructor leaves the data context to be
 * inherited, and the other builds a view model for a given driver.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Drivers
{
    /// <summary>
    /// Logica di interazione per DriversSearchList.xaml
    /// </summary>
    public partial class DriversSearchList : UserControl, DynaUserControl
    {
        public DriversSearchList()
        {
            // No DataContext is set here, so WPF inherits it from the parent element.
            InitializeComponent();
        }

        public DriversSearchList(DriverModel driverModel, bool shouldPaginate = true, string dialogHostIdentifier = "SearchList_DialogHost", DynaWindow dynaWindow = null)
        {
            // The view model receives the driver's entity Id and the window. A null driverModel or
            // Entity throws a NullReferenceException here.
            this.DataContext = new DriversSearchListViewModel(driverModel.Entity.Id, dynaWindow);
            InitializeComponent();
        }
    }
}
