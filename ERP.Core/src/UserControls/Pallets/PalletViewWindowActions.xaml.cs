using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// Lógica de interacción para PalletViewWindowActions.xaml
    /// </summary>
    public partial class PalletViewWindowActions : UserControl
    {
        /// <summary>
        /// No view model is assigned here, so bindings rely on a DataContext inherited from the
        /// host.
        /// </summary>
        public PalletViewWindowActions()
        {
            InitializeComponent();
        }

    }
}
