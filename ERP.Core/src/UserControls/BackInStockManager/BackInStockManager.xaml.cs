/*
 * Shows the back-in-stock manager screen, whose behaviour lies in the view model the constructor
 * creates.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.BackInStockManager;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Database;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.BackInStockManager
{
    /// <summary>
    /// Interaction logic for BackInStockManager.xaml
    /// </summary>
    public partial class BackInStockManager : UserControl
    {
        public BackInStockManager()
        {
            // Setting the data context first lets the markup's bindings resolve against this view
            // model on load.
            this.DataContext = new BackInStockManagerViewModel();

            // Initialize component
            this.InitializeComponent();
        }
    }
}
