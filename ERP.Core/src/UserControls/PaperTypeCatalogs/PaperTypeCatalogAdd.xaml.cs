/*
 * Code-behind for the paper type catalog add form, with a parameterless constructor and another
 * that builds its view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypeCatalogs;

namespace ERP.Core.UserControls.PaperTypeCatalogs
{
    /// <summary>
    /// Interaction logic for PaperTypeCatalogAdd.xaml
    /// </summary>
    public partial class PaperTypeCatalogAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, leaving DataContext unset in code.
        /// </summary>
        public PaperTypeCatalogAdd()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both arguments go straight into a new PaperTypeCatalogAddViewModel, which is assigned as
        /// DataContext before InitializeComponent so bindings start against it.
        /// </summary>
        public PaperTypeCatalogAdd(ViewModels.PaperTypeCatalogsEditableListViewModel editableListViewModel, Models.PaperTypeCatalogModel model)
        {
            this.DataContext = new PaperTypeCatalogAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
