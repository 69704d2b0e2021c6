/*
 * Code-behind for a WPF control that only loads its XAML, with no DataContext set in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletsInventories
{
    public partial class PalletsInventoryFilter : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletsInventoryFilter()
        {
            InitializeComponent();
        }

        #endregion
    }
}
