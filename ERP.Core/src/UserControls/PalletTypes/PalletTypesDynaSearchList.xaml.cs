/*
 * Loads the pallet type dynamic-search list XAML; it sets no DataContext, so the one inherited
 * from its parent applies.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Interaction logic for PalletTypesDynaSearchList.xaml
    /// </summary>
    public partial class PalletTypesDynaSearchList : UserControl
    {
        public PalletTypesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
