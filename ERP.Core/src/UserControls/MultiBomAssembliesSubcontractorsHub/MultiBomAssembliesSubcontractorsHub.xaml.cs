namespace ERP.Core.UserControls.MultiBomAssembliesSubcontractorsHub
{
    using ERP.Core.ViewModels.MultiBomAssembliesSubcontractorsHub;
    using System.Windows.Controls;

    /// <summary>
    /// Lógica de interacción para MultiBomAssembliesSubcontractorsHub.xaml
    /// </summary>
    public partial class MultiBomAssembliesSubcontractorsHub : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiBomAssembliesSubcontractorsHub" /> class.
        /// </summary>
        public MultiBomAssembliesSubcontractorsHub()
        {
            // Assigned before InitializeComponent so the hub's bindings resolve against its own
            // view model when the view loads.
            this.DataContext = new MultiBomAssembliesSubcontractorsHubViewModel();
            InitializeComponent();
        }
    }
}
