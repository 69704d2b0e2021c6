using ERP.Core.ViewModels.Incidents;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Incidents
{
    /// <summary>
    /// Interação lógica para IncidentsViewAdvancedFilter.xaml
    /// </summary>
    public partial class IncidentsViewAdvancedFilter : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="IncidentsViewAdvancedFilter"/>
        /// </summary>
        /// <param name="IncidentsViewFilterViewModel">An <see cref="IncidentsViewFilterViewModel"/> to be used as DataConext</param>
        public IncidentsViewAdvancedFilter(IncidentsViewFilterViewModel IncidentsViewFilterViewModel)
        {
            // The filter view model is wrapped, not used directly, so this control works on its
            // own view model built from the shared filter state passed in.
            this.DataContext = new IncidentsViewAdvancedFilterViewModel(IncidentsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
