/*
 * Code-behind for the editable sheets catalog list. Each instance builds a new
 * SheetsCatalogsEditableListViewModel, passing it the flag true, and makes it the DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Lógica de interacción para SheetsCatalogsEditableList.xaml
    /// </summary>
    public partial class SheetsCatalogsEditableList : UserControl, DynaUserControl
    {
        public SheetsCatalogsEditableList()
        {
            this.DataContext = new SheetsCatalogsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
