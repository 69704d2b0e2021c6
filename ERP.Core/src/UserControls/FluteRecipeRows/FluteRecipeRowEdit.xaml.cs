/*
 * Hosts the edit form for a flute recipe row, bound to a view model built from the row list view
 * model and the row being edited.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipeRows
{
    public partial class FluteRecipeRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FluteRecipeRowEdit()
        {
            InitializeComponent();
        }

        public FluteRecipeRowEdit(FluteRecipeRowsInnerEditableListViewModel innerEditableListViewModel, FluteRecipeRowModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteRecipeRowEditViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
