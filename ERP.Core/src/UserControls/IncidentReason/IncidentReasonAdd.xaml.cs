using ERP.Core.Models;
using ERP.Core.ViewModels.IncidentReasons;
using System.Windows.Controls;

namespace ERP.Core.UserControls.IncidentReason
{
    /// <summary>
    /// Interação lógica para IncidentReasonAdd.xaml
    /// </summary>
    public partial class IncidentReasonAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="IncidentReasonAdd"/>
        /// </summary>
        /// <param name="editableListViewModel">An <see cref="IncidentReasonsEditableListViewModel"/> to be used as DataContext for <see cref="IncidentReasonAddViewModel"/></param>
        /// <param name="model">An <see cref="IncidentReasonModel"/> to be used as DataContext for <see cref="IncidentReasonAddViewModel"/></param>
        public IncidentReasonAdd(IncidentReasonsEditableListViewModel editableListViewModel, IncidentReasonModel model)
        {
            // The editable list is handed to the view model, which ties the new reason back to the
            // list that opened this form.
            this.DataContext = new IncidentReasonAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
