/*
 * Hosts the add form for a flute recipe row, bound to a view model built from the row list view
 * model and the new row model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipeRows
{
    public partial class FluteRecipeRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FluteRecipeRowAdd()
        {
            InitializeComponent();
        }

        public FluteRecipeRowAdd(FluteRecipeRowsInnerEditableListViewModel innerEditableListViewModel, FluteRecipeRowModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteRecipeRowAddViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
