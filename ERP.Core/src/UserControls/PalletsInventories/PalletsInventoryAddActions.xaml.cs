/*
 * Code-behind for a WPF control that only loads its XAML. No DataContext is set in code, so one
 * inherited from the parent element applies unless the markup sets its own.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PalletsInventoryAddViewModel;
using BaseModel = ERP.Core.Models.PalletModel;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletsInventories
{
    public partial class PalletsInventoryAddActions : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletsInventoryAddActions()
        {
            InitializeComponent();
        }

        #endregion
    }
}
