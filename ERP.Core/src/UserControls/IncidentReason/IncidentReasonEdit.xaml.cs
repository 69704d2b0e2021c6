using ERP.Core.Models;
using ERP.Core.ViewModels.IncidentReasons;
using System.Windows.Controls;

namespace ERP.Core.UserControls.IncidentReason
{
    /// <summary>
    /// Interação lógica para IncidentReasonEdit.xaml
    /// </summary>
    public partial class IncidentReasonEdit : UserControl
    {
        /// <summary>
        /// Inicializes a new instance of <see cref="IncidentReasonEdit"/>
        /// </summary>
        /// <param name="editableList">An <see cref="IncidentReasonsEditableListViewModel"/> to be used as DataContext for <see cref="IncidentReasonEditViewModel"/></param>
        /// <param name="model">The id of the incident reason to be used as DataContext for <see cref="IncidentReasonEditViewModel"/></param>
        public IncidentReasonEdit(IncidentReasonsEditableListViewModel editableList, int model)
        {
            // The reason is passed by id, not as a model, so the view model loads it itself.
            this.DataContext = new IncidentReasonEditViewModel(editableList, model);
            InitializeComponent();
        }
    }
}
