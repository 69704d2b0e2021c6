/*
 * Backs an advanced filter over sales order rows, built on BaseAdvancedFilterViewModel. It adds
 * three lazily created sources: customer and product search lists tied to the base Window, and a
 * dictionary of advance invoice types read from configured combo box items. A culture change only
 * raises a property change notification, and none of the cached sources is rebuilt.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class SalesOrderRowsAdvanceInvoicesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Local Members
        /// <summary>
        /// Maps each combo box item Id to its description, which is localized through App.Resources
        /// when first loaded.
        /// </summary>
        private Dictionary<int, string> _advanceInvoiceTypeComboItems;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        #endregion
        #region Constructors
        public SalesOrderRowsAdvanceInvoicesAdvancedFilterViewModel(BaseFilterViewModel<SalesOrderRowModel, SalesOrderRow> searchViewModel)
            : base(searchViewModel)
        {

        }
        #endregion
        #region Properties
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first read with the current Window; the setter can swap it, and
                // assigning null makes the next read create a new one.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> AdvanceInvoiceTypeComboItems
        {
            get
            {
                if (_advanceInvoiceTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items under the combo box described as
                        // "AdvanceInvoiceTypes", loading ComboBox for the filter; ToDictionary
                        // throws if two rows share an Id.
                        _advanceInvoiceTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "AdvanceInvoiceTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey, null, null) })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _advanceInvoiceTypeComboItems;
            }
        }
        #endregion
        #region Events
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
        #endregion
    }
}
