using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One pallet of the return that keeps its old label: the user checks the pallets that come
    /// back, by clicking or scanning them in the owning list.
    /// </summary>
    public class DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel : BaseCollectionItemViewModel<DynaInboundProductTransactionRowPalletReturnModel, ProductTransactionRowPallet>
    {
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel(DynaInboundProductTransactionRowPalletReturnModel model, DynaWindow window, ErpDatabaseContainer dbContext, DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel sourceInnerEditableListViewModel) : base(model, window, dbContext, sourceInnerEditableListViewModel)
        {

        }
    }
}
