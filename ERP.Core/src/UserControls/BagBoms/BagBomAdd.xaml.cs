using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.BagBoms
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BagBomAdd.xaml
    /// </summary>
    public partial class BagBomAdd : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BagBomAdd"/> class.
        /// </summary>
        public BagBomAdd(ERP.Core.ViewModels.BomsEditableListViewModel bomsEditableListViewModel, ERP.Core.Models.BomModel bomModel, bool shouldSetOldBomOutOfProduction = false)
        {
            // The view model is built before InitializeComponent so bindings parsed from XAML
            // resolve against it on first load. The flag is passed through unchanged and defaults
            // to false.
            this.DataContext = new BagBomAddViewModel(
                bomsEditableListViewModel,
                bomModel,
                shouldSetOldBomOutOfProduction);

            this.InitializeComponent();
        }
    }
}
