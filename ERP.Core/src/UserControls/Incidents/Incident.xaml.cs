using ERP.Core.ViewModels.Incidents;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Incidents
{
    /// <summary>
    /// Interação lógica para Incident.xaml
    /// </summary>
    public partial class Incident : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Incident"/>
        /// </summary>
        public Incident(int incidentId = 0)
        {
            // DataContext is set before InitializeComponent so bindings in the XAML resolve
            // against the view model as soon as they are created. An id of 0 is passed through
            // unchanged to the view model.
            this.DataContext = new IncidentViewModel(incidentId);
            InitializeComponent();
        }
    }
}
