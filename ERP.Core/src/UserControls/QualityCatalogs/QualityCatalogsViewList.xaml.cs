/*
 * Code-behind for the quality catalogs list view; it creates its own list view model as
 * DataContext.
 */
using ERP.Core.ViewModels.QualityCatalogs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class QualityCatalogsViewList : UserControl
    {
        public QualityCatalogsViewList()
        {
            DataContext = new QualityCatalogsViewListViewModel();
            InitializeComponent();
        }
    }
}
