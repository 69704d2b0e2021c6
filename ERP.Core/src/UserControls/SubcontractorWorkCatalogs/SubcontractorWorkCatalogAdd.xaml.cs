/*
 * Adds a subcontractor work catalog. The editable list's view model and the new catalog's model go
 * to an add view model, which becomes the DataContext before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SubcontractorWorkCatalogs;
using ERP.Database;

namespace ERP.Core.UserControls.SubcontractorWorkCatalogs
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogAdd.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogAdd : UserControl
    {
        public SubcontractorWorkCatalogAdd(
            BaseEditableListViewModel<Models.SubcontractorWorkCatalogModel, SubcontractorWorkCatalog> editableListViewModel,
            Models.SubcontractorWorkCatalogModel model)
        {
            DataContext = new SubcontractorWorkCatalogAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
