/*
 * Code-behind for the editable paper type catalogs list, which creates its own list view model
 * instead of receiving one.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogsEditableList.xaml
    /// </summary>
    public partial class PaperTypeCatalogsEditableList : UserControl, DynaUserControl
    {
        public PaperTypeCatalogsEditableList()
        {
            // A new list view model is built with true as its argument and set as DataContext
            // before InitializeComponent.
            PaperTypeCatalogsEditableListViewModel i=new PaperTypeCatalogsEditableListViewModel(true);
            this.DataContext = i;
            InitializeComponent();
        }
    }
}
