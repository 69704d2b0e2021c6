/*
 * Code-behind for the paper type catalog edit form, with a parameterless constructor and another
 * that builds its view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogEdit.xaml
    /// </summary>
    public partial class PaperTypeCatalogEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, leaving DataContext unset in code.
        /// </summary>
        public PaperTypeCatalogEdit() 
        {
            InitializeComponent();
        }
        /// <summary>
        /// The list view model and the catalog id are passed unchanged to
        /// PaperTypeCatalogEditViewModel, which becomes DataContext before the XAML loads.
        /// </summary>
        public PaperTypeCatalogEdit(ViewModels.PaperTypeCatalogsEditableListViewModel editableListViewModel, int paperTypeCatalogId)
        {
            this.DataContext = new PaperTypeCatalogEditViewModel(editableListViewModel,paperTypeCatalogId);
            InitializeComponent();
        }
    }
}
