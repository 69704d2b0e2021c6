/*
 * Groups one ProductTransaction with the rows shown for it, each wrapped in a
 * ProductTransactionRowManagementItem.
 */
using ERP.Database;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Containers
{
    public class ProductTransactionManagementItem : BaseViewItem
    {
        #region Private

        private ObservableCollection<ProductTransactionRowManagementItem> _productTransactionRows;

        #endregion

        #region Public

        public ProductTransaction ProductTransaction { get; set; }

        public ObservableCollection<ProductTransactionRowManagementItem> ProductTransactionRows
        {
            get
            {
                // The collection is created on first access, so callers can add rows to it without
                // checking for null.
                if (_productTransactionRows == null) { _productTransactionRows = new ObservableCollection<ProductTransactionRowManagementItem>(); }
                return _productTransactionRows;
            }
        }

        #endregion
    }
}
