/*
 * List view for subcontractor work catalogs. It creates its own view model with no arguments and
 * assigns it before InitializeComponent, so the XAML binds to it from the start.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.SubcontractorWorkCatalogs;
using ERP.Core.ViewModels.Suppliers;

namespace ERP.Core.UserControls.SubcontractorWorkCatalogs
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogsViewList.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogsViewList : UserControl
    {
        public SubcontractorWorkCatalogsViewList()
        {
            DataContext = new SubcontractorWorkCatalogsViewListViewModel();
            InitializeComponent();
        }
       
    }
}
