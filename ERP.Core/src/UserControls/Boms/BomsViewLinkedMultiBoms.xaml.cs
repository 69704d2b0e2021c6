using System.Windows.Controls;
using ERP.Core.ViewModels.BomsViews;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsViewLinkedMultiBoms.xaml
    /// </summary>
    public partial class BomsViewLinkedMultiBoms : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsViewLinkedMultiBoms(int bomId)
        {
            // Each control owns a new view model for the given bom, so linked boms are looked up
            // per instance.
            this.DataContext = new BomsViewLinkedMultiBomsViewModel(bomId);

            this.InitializeComponent();
        }
    }
}
