/*
 * Fresh pallets screen that creates its own view model and sets it as data context before loading
 * the XAML.
 */
using ERP.Core.ViewModels.FreshPallets;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FreshPallets
{
    /// <summary>
    /// Interaction logic for FreshPallets.xaml
    /// </summary>
    public partial class FreshPallets : UserControl
    {
        public FreshPallets()
        {
            DataContext = new FreshPalletsViewModel();
            InitializeComponent();
        }
    }
}
