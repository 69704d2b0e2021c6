/*
 * Holds state for an advanced filter over products: a user control for a search list, an untyped
 * current list, a dialog host identifier, and view models for the editable lists of product
 * statuses, groups and categories. Every member here only stores a value and adds no logic of its
 * own.
 */
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Core.Models;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class AlarmStocksAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductModel, Product>
    {
        private UserControl _customersSearchList;
        public UserControl CustomersSearchList
        {
            get { return _customersSearchList; }
            set
            {
                _customersSearchList = value;
            }
        }
        public object CurrentList { get; set; }
        public string DialogHostIdentifier { get; set; }
        public ProductStatusEditableListViewModel ProductStatusEditableListViewModel { get; set; }
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel { get; set; }
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel { get; set; }

    }
}
