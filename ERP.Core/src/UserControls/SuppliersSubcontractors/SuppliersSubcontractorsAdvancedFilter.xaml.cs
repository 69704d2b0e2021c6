/*
 * Advanced filter for suppliers and subcontractors that wraps an existing filter view model in its
 * own view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SuppliersSubcontractors
{
    public partial class SuppliersSubcontractorsAdvancedFilter : UserControl, DynaUserControl
    {
        public SuppliersSubcontractorsAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The given filter view model is handed to the new view model before the XAML loads, so
        /// bindings see it from the start.
        /// </summary>
        public SuppliersSubcontractorsAdvancedFilter(BaseFilterViewModel<SupplierModel, Supplier> searchViewModel)
        {
            DataContext = new SuppliersSubcontractorsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
