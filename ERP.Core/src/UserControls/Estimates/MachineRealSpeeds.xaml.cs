using System.Windows.Controls;
using System.Windows.Markup;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Logica di interazione per MachineRealSpeeds.xaml
    /// </summary>
    public partial class MachineRealSpeeds : UserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings rely on the one inherited from the parent
        /// element.
        /// </summary>
        public MachineRealSpeeds()
        {
            InitializeComponent();
        }
    }
}
