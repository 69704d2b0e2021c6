/*
 * Hosts the form for editing one outbound product transaction, identified by its id. Its data
 * comes from an edit view model built from the owning editable list view model, the id, and an
 * optional list of user product groups. When constructed without arguments, the control gets no
 * DataContext of its own.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionEdit.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionEdit : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// userProductGroups is null when omitted and is passed on to the view model as received.
        /// </summary>
        public DynaOutboundProductTransactionEdit(IEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction> editableListViewModel, int productTransactionId, List<int> userProductGroups = null)
        {
            DataContext = new DynaOutboundProductTransactionEditViewModel(editableListViewModel, productTransactionId, userProductGroups);
            this.InitializeComponent();
        }
    }
}
