using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// Lógica de interacción para PalletStatusViewList.xaml
    /// </summary>
    public partial class PalletStatusViewList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the combo boxes and grid bind to whatever the host
        /// provides.
        /// </summary>
        public PalletStatusViewList()
        {
            InitializeComponent();
        }

    }
}
