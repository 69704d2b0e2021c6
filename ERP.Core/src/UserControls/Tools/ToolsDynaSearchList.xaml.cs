using System.Windows.Controls;

namespace ERP.Core.UserControls.Tools
{
    /// <summary>
    /// Lógica de interacción para ToolsDynaSearchList.xaml
    /// </summary>
    public partial class ToolsDynaSearchList : UserControl
    {
        /// <summary>
        /// No DataContext is set here; it must come from outside.
        /// </summary>
        public ToolsDynaSearchList()
        {
            this.InitializeComponent();
        }
    }
}
