using System.Windows.Controls;

namespace ERP.Core.UserControls.Logs
{
    /// <summary>
    /// Logica di interazione per LogStackTrace.xaml
    /// </summary>
    public partial class LogStackTrace : UserControl, DynaUserControl
    {
        /// <summary>
        /// Has no view model of its own; content comes from the inherited data context.
        /// </summary>
        public LogStackTrace()
        {            
            InitializeComponent();
        }
    }
}
