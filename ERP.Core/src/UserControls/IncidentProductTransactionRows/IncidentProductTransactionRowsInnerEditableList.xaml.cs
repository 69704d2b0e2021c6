using System.Windows.Controls;

namespace ERP.Core.UserControls.IncidentProductTransactionRows
{
    /// <summary>
    /// Interação lógica para IncidentProductTransactionRowsInnerEditableList.xaml
    /// </summary>
    public partial class IncidentProductTransactionRowsInnerEditableList : UserControl
    {
        /// <summary>
        /// Intializes a new instance of <see cref="IncidentProductTransactionRowsInnerEditableList"/> user control
        /// </summary>
        public IncidentProductTransactionRowsInnerEditableList()
        {
            // No DataContext is set here, so the control inherits it from the element that hosts
            // it.
            InitializeComponent();
        }
    }
}
