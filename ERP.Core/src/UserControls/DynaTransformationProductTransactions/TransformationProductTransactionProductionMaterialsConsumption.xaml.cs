/*
 * A WPF user control that implements DynaUserControl. Its single constructor builds a
 * DynaTransformationProductTransactionProductionMaterialsConsumptionViewModel from a transaction
 * model and an optional row model, and makes that the DataContext before the markup loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaTransformationProductTransactions
{
    /// <summary>
    /// Interação lógica para TransformationProductTransactionProductionMaterialsConsumption.xaml
    /// </summary>
    public partial class TransformationProductTransactionProductionMaterialsConsumption : UserControl, DynaUserControl
    {
        /// <summary>
        /// productTransactionRow defaults to null, so callers may pass only the transaction; the
        /// null goes to the view model unchanged.
        /// </summary>
        public TransformationProductTransactionProductionMaterialsConsumption(DynaTransformationProductTransactionModel productTransaction, DynaTransformationProductTransactionRowModel productTransactionRow = null)
        {
            this.DataContext = new DynaTransformationProductTransactionProductionMaterialsConsumptionViewModel(productTransaction, productTransactionRow);
            InitializeComponent();
        }
    }
}
