/*
 * Shows the pallet type qualities list. The control takes no arguments and always creates its own
 * new list view model, so each instance holds separate state.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.PalletTypeQualities;

namespace ERP.Core.UserControls.PalletTypeQualities
{
    /// <summary>
    /// Logica di interazione per PalletTypeQualitiesViewList.xaml
    /// </summary>
    public partial class PalletTypeQualitiesViewList : UserControl
    {
        public PalletTypeQualitiesViewList()
        {
            DataContext = new PalletTypeQualitiesViewListViewModel();
            InitializeComponent();
        }
    }
}
