using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletMovements
{
    /// <summary>
    /// Lógica de interacción para PalletMovementsWindowActions.xaml
    /// </summary>
    public partial class PalletMovementsWindowActions : UserControl
    {
        /// <summary>
        /// No view model is assigned; the buttons bind to the host's DataContext.
        /// </summary>
        public PalletMovementsWindowActions()
        {
            InitializeComponent();
        }

    }
}
