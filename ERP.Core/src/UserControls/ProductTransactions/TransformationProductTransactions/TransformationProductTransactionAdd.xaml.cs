/*
 * Add form for a transformation product transaction, whose view model receives the owning editable
 * list's view model together with the model being added.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.TransformationProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionAdd.xaml
    /// </summary>
    public partial class TransformationProductTransactionAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no view model assigned here, bindings resolve against any DataContext inherited
        /// from the parent.
        /// </summary>
        public TransformationProductTransactionAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is set before the XAML is built, so bindings see it from the start.
        /// </summary>
        public TransformationProductTransactionAdd(TransformationProductTransactionsEditableListViewModel editableListViewModel, Models.ProductTransactionModel model)
        {
            DataContext = new TransformationProductTransactionAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
