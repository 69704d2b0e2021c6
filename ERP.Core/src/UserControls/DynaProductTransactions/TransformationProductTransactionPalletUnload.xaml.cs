/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML. It
 * sets no data context of its own, so its bindings resolve against a context it inherits or that
 * its host assigns.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionPalletUnload.xaml
    /// </summary>
    public partial class TransformationProductTransactionPalletUnload : UserControl, DynaUserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public TransformationProductTransactionPalletUnload()
        {
            InitializeComponent();
        }
        #endregion
    }
}
