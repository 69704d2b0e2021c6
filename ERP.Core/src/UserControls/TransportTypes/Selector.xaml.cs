using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportTypes
{
    /// <summary>
    /// Lógica de interacción para Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        /// <summary>
        /// No data context is set here, so it comes from the parent that hosts the selector.
        /// </summary>
        public Selector()
        {
            InitializeComponent();
        }
    }
}
