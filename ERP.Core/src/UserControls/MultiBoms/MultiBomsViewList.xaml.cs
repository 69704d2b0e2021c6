/*
 * WPF list control over MultiBom view rows that creates its own MultiBomsViewListViewModel and
 * sets it as DataContext before loading its XAML.
 */
using System.Windows.Controls;

using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.MultiBoms;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsViewList.xaml
    /// </summary>
    public partial class MultiBomsViewList : UserControl
    {
        public MultiBomsViewList()
        {
            DataContext = new MultiBomsViewListViewModel();
            InitializeComponent();
        }
    }
}
