/*
 * Hosts the form for adding an outbound product transaction. The parameterless constructor only
 * loads the XAML, so DataContext is inherited or set by the caller. The other constructor builds
 * an add view model from the owning editable list view model and the model being added.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionAdd.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionAdd : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionAdd()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The list view model and the model are passed together so the add view model can work
        /// with the list that opened the form.
        /// </summary>
        public DynaOutboundProductTransactionAdd(IEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction> editableListViewModel, DynaOutboundProductTransactionModel model)
        {
            DataContext = new DynaOutboundProductTransactionAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
