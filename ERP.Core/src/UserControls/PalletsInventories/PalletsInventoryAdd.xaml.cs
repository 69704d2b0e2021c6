/*
 * Code-behind for a WPF control that gives itself a new view model and then loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletsInventories
{
    public partial class PalletsInventoryAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletsInventoryAdd()
        {
            // The DataContext is set before InitializeComponent, so XAML bindings see it from the
            // start. The view model gets null and a new, empty PalletModel.
            DataContext = new ViewModels.PalletsInventoryAddViewModel(null, new Models.PalletModel());
            InitializeComponent();
        }

        #endregion
    }
}
