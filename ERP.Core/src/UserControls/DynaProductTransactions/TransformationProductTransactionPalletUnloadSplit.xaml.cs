/*
 * Code-behind for a user control that works on one pallet. The constructor builds its view model
 * from the given pallet id and makes it the data context of the control's XAML layout.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionPalletUnloadSplit.xaml
    /// </summary>
    public partial class TransformationProductTransactionPalletUnloadSplit : UserControl, DynaUserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        /// <param name="palletId"></param>
        public TransformationProductTransactionPalletUnloadSplit(int palletId)
        {
            // The data context is set before the layout loads, so bindings resolve against this
            // view model from the start and are not evaluated again after it is assigned.
            this.DataContext = new TransformationProductTransactionPalletUnloadSplitViewModel(palletId);
            InitializeComponent();
        }
        #endregion
    }
}
