/*
 * Code-behind for a pallet mass unload control; its constructor only loads the XAML and sets no
 * DataContext in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletsView
{
    /// <summary>
    /// Interaction logic for PalletsMassiveUnload.xaml
    /// </summary>
    public partial class PalletsMassiveUnload : UserControl
    {
        public PalletsMassiveUnload()
        {
            InitializeComponent();
        }
    }
}
