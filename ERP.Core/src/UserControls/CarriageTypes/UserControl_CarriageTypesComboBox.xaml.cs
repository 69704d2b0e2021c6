using System.Windows.Controls;

namespace ERP.Core.UserControls.CarriageTypes
{
    /// <summary>
    /// Lógica de interacción para Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext; the selector binds through its host.
        /// </summary>
        public Selector()
        {
            InitializeComponent();
        }
    }
}
