/*
 * Shows fired outbound transactions. The collection passed in goes to a new view model used as the
 * DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionsFired : UserControl
    {
        /// <summary>
        /// The parameterless constructor sets no DataContext, so bindings depend on a context
        /// inherited from a parent or set later.
        /// </summary>
        public DynaOutboundProductTransactionsFired()
        {
            InitializeComponent();
        }

        public DynaOutboundProductTransactionsFired(ObservableCollection<DynaOutboundProductTransactionModel> productTransactionModels)
        {
            this.DataContext = new DynaOutboundProductTransactionsFiredViewModel(productTransactionModels);

            InitializeComponent();
        }
    }
}
