/*
 * Edit view for a single subcontractor work catalog. Its view model is built from the parent
 * editable list and the catalog id before the XAML loads, so bindings attach to it immediately.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SubcontractorWorkCatalogs;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;

namespace ERP.Core.UserControls.SubcontractorWorkCatalogs
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogEdit.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogEdit : UserControl
    {

        public SubcontractorWorkCatalogEdit(
            BaseEditableListViewModel<Models.SubcontractorWorkCatalogModel, SubcontractorWorkCatalog> editableListViewModel,
            int SubcontractorWorkCatalogId)
        {
            // The id is handed to the view model, which uses it to identify which catalog to edit.
            DataContext = new SubcontractorWorkCatalogEditViewModel(editableListViewModel, SubcontractorWorkCatalogId);
            InitializeComponent();
        }
    }
}
