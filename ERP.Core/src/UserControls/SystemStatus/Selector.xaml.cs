using System.Windows.Controls;

namespace ERP.Core.UserControls.SystemStatus
{
    /// <summary>
    /// Logica di interazione per Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        /// <summary>
        /// This selector sets no DataContext here, so its combo box depends on one inherited or
        /// assigned by the host.
        /// </summary>
        public Selector()
        {
            InitializeComponent();
        }
    }
}
