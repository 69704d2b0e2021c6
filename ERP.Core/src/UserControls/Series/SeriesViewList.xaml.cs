/*
 * Code-behind for the series list; its parameterless constructor creates a SeriesViewListViewModel
 * as DataContext before loading the XAML.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Series;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Series
{
    public partial class SeriesViewList : UserControl
    {
        public SeriesViewList()
        {
            DataContext = new SeriesViewListViewModel();
            InitializeComponent();
        }
    }
}
