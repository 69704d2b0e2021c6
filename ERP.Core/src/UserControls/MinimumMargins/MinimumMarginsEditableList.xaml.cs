/*
 * Code-behind for the minimum margins list. The constructor always creates its own
 * MinimumMarginsEditableListViewModel, passing true, and assigns it before the XAML is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MinimumMargins
{
    /// <summary>
    /// Logica di interazione per MinimumMarginsEditableList.xaml
    /// </summary>
    public partial class MinimumMarginsEditableList : UserControl, DynaUserControl
    {
        public MinimumMarginsEditableList()
        {
            this.DataContext = new MinimumMarginsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
