/*
 * Outbound pallet editable list that only runs the generated component setup; unlike the inbound
 * list, it adds no keyboard or edit handling of its own.
 */
namespace ERP.Core.UserControls.DynaProductTransactionRowPallets
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionRowPalletsInnerEditableList.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowPalletsInnerEditableList : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionRowPalletsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
