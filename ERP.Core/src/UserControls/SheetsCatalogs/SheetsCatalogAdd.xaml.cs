/*
 * Code-behind for the sheets catalog add form. The parameterless constructor sets no DataContext.
 * The other one wraps the catalog's editable list view model and the new SheetsCatalogModel in a
 * SheetsCatalogAddViewModel.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Lógica de interacción para SheetsCatalogAdd.xaml
    /// </summary>
    public partial class SheetsCatalogAdd : UserControl, DynaUserControl
    {
        public SheetsCatalogAdd()
        {
            InitializeComponent();
        }

        public SheetsCatalogAdd(SheetsCatalogsEditableListViewModel editableListViewModel, Models.SheetsCatalogModel model)
        {
            this.DataContext = new SheetsCatalogAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
