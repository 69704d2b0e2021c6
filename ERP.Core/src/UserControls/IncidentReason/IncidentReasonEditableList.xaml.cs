using ERP.Core.ViewModels.IncidentReasons;
using System.Windows.Controls;

namespace ERP.Core.UserControls.IncidentReason
{
    /// <summary>
    /// Interação lógica para IncidentReasonEditableList.xaml
    /// </summary>
    public partial class IncidentReasonEditableList : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="IncidentReasonEditableList"/> user control
        /// </summary>
        public IncidentReasonEditableList()
        {
            // The view model is constructed with true. The flag's meaning is defined by
            // IncidentReasonsEditableListViewModel.
            this.DataContext = new IncidentReasonsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
