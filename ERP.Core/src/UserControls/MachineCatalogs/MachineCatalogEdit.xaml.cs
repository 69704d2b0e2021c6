/*
 * Edit form for a machine catalog. Unlike the add form, it hands the edit view model only the
 * catalog id, not a model, and binds it before loading the XAML.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineCatalogs
{
    public partial class MachineCatalogEdit : UserControl, DynaUserControl
    {
        public MachineCatalogEdit() {
            InitializeComponent();
        }

        public MachineCatalogEdit(MachineCatalogsEditableListViewModel editableListViewModel, Int32 machineCatalogId) {
            DataContext = new MachineCatalogEditViewModel(editableListViewModel, machineCatalogId);
            InitializeComponent();
        }
    }
}
