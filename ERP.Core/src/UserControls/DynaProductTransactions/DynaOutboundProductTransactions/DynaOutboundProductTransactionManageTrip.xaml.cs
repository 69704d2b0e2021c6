/*
 * Hosts the trip management view for one outbound product transaction. It uses the same edit view
 * model type as the edit form, built from the editable list view model and the transaction id with
 * no user product groups passed. The parameterless constructor only loads the XAML and leaves
 * DataContext to be inherited.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionManageTrip.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionManageTrip : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionManageTrip()
        {
            this.InitializeComponent();
        }

        public DynaOutboundProductTransactionManageTrip(IEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction> editableListViewModel,int outboundProductTransactionId)
        {
            DataContext = new DynaOutboundProductTransactionEditViewModel(editableListViewModel,outboundProductTransactionId);
            this.InitializeComponent();
        }
    }
}
