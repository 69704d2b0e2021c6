using System.Windows.Controls;

namespace ERP.Core.UserControls.Tools
{
    /// <summary>
    /// Lógica de interacción para AdvancedToolEdit.xaml
    /// </summary>
    public partial class AdvancedToolEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here; bindings rely on one supplied from outside.
        /// </summary>
        public AdvancedToolEdit()
        {
            this.InitializeComponent();
        }
    }
}
