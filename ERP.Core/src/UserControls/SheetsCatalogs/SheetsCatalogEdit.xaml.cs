/*
 * Code-behind for the sheets catalog edit form. It mirrors the add form, except that the view
 * model receives the record's id rather than a model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Lógica de interacción para SheetsCatalogEdit.xaml
    /// </summary>
    public partial class SheetsCatalogEdit : UserControl, DynaUserControl
    {
        public SheetsCatalogEdit() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The explicit base() call is the same UserControl constructor C# would call implicitly.
        /// </summary>
        public SheetsCatalogEdit(SheetsCatalogsEditableListViewModel editableListViewModel, int sheetsCatalogId) : base()
        {
            this.DataContext = new SheetsCatalogEditViewModel(editableListViewModel, sheetsCatalogId);
            InitializeComponent();
        }
    }
}
