/*
 * Hosts the edit form for a flute machine catalog entry, bound to a view model built from the
 * catalog list view model and the model being edited.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteMachineCatalogs
{
    public partial class FluteMachineCatalogEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FluteMachineCatalogEdit()
        {
            InitializeComponent();
        }

        public FluteMachineCatalogEdit(FluteMachineCatalogsInnerEditableListViewModel innerEditableListViewModel, FluteMachineCatalogModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteMachineCatalogEditViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
