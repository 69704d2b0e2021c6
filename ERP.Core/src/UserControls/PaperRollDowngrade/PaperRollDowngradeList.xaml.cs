using System.Windows.Controls;

namespace ERP.Core.UserControls.PaperRollDowngrade
{
    /// <summary>
    /// Lógica de interacción para PaperRollDowngradeList.xaml
    /// </summary>
    public partial class PaperRollDowngradeList : UserControl
    {
        /// <summary>
        /// No DataContext is set here, so the bindings use the inherited one.
        /// </summary>
        public PaperRollDowngradeList()
        {
            InitializeComponent();
        }
    }
}
