/*
 * Code-behind for the transformation list's actions. It sets no data context, so bindings use the
 * one inherited from the parent.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions
{
    public partial class DynaTransformationProductTransactionsEditableListActions : UserControl
    {
        public DynaTransformationProductTransactionsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
