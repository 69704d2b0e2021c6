/*
 * Hosts the add form for a flute machine catalog entry, bound to a view model built from the
 * catalog list view model and the new model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteMachineCatalogs
{
    public partial class FluteMachineCatalogAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FluteMachineCatalogAdd()
        {
            InitializeComponent();
        }

        public FluteMachineCatalogAdd(FluteMachineCatalogsInnerEditableListViewModel innerEditableListViewModel, FluteMachineCatalogModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteMachineCatalogAddViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
