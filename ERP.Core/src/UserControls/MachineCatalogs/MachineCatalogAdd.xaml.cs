/*
 * Add form for a machine catalog. The parameterless constructor only loads the XAML; the other
 * binds an add view model over the catalog list and the new model before loading.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineCatalogs
{
    public partial class MachineCatalogAdd : UserControl, DynaUserControl
    {
        public MachineCatalogAdd() {
            InitializeComponent();
        }

        public MachineCatalogAdd(MachineCatalogsEditableListViewModel editableListViewModel, MachineCatalogModel model) {
            DataContext = new MachineCatalogAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
