/*
 * Wraps a ProductTransactionRowModel as one item of a subcontractor transaction row list and adds
 * an IsChecked flag that notifies bindings on every set, so checked rows can be picked out of the
 * list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SubcontractorProductTransactionRowCollectionItemViewModel : BaseCollectionItemViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Base properties

        public bool IsChecked
        {
            get { return _isChecked; }

            set
            {
                _isChecked = value;

                NotifyPropertyChanged(nameof(IsChecked));
            }
        }
        private bool _isChecked;

        #endregion Base properties

        #region Constructor

        public SubcontractorProductTransactionRowCollectionItemViewModel(ProductTransactionRowModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }

        #endregion Constructor
    }
}
