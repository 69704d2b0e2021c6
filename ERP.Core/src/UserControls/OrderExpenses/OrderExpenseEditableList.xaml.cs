using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderExpenses
{
    /// <summary>
    /// Logica di interazione per OrderExpensesEditableList.xaml
    /// </summary>
    public partial class OrderExpensesEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// The list binds to the DataContext inherited from its host.
        /// </summary>
        public OrderExpensesEditableList()
        {
            InitializeComponent();
        }

    }
}
