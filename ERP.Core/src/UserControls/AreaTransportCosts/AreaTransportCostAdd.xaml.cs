namespace ERP.Core.UserControls.AreaTransportCosts
{
    using System.Windows.Controls;

    using ERP.Core.Models;
    using ERP.Core.ViewModels.AreaTransportCosts;

    /// <summary>
    /// Interaction logic for AreaTransportCostAdd.xaml
    /// </summary>
    public partial class AreaTransportCostAdd : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTransportCostAdd"/> class.
        /// </summary>
        public AreaTransportCostAdd()
        {
            // This parameterless constructor sets no DataContext, so bindings stay empty unless a
            // caller assigns one afterwards.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTransportCostAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The editable list view model.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        public AreaTransportCostAdd(AreaTransportCostsEditableListViewModel editableListViewModel, AreaTransportCostModel model)
        {
            // The editable list view model goes to the add view model along with the model.
            // DataContext is set before InitializeComponent so bindings resolve on load.
            this.DataContext = new AreaTransportCostAddViewModel(editableListViewModel, model);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
