/*
 * Code-behind for the stereo definition catalogs view list, which creates its own list view model
 * and so needs no constructor arguments.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionCatalogs
{
    /// <summary>
    /// Interaction logic for StereoDefinitionCatalogsViewList.xaml
    /// </summary>
    public partial class StereoDefinitionCatalogsViewList : UserControl
    {
        public StereoDefinitionCatalogsViewList()
        {
            this.DataContext = new ERP.Core.ViewModels.StereoDefinitionCatalogs.StereoDefinitionCatalogsViewListViewModel();
            this.InitializeComponent();
        }
    }
}
