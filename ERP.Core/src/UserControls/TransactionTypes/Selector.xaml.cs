using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypes
{
    /// <summary>
    /// Lógica de interacción para Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        public Selector()
        {
            // The data context is inherited from the host, since none is assigned here.
            InitializeComponent();
        }
    }
}
