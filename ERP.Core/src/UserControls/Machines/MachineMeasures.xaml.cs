using System.Windows.Controls;

namespace ERP.Core.UserControls.Machines
{
    /// <summary>
    /// Interaction logic for MachineMeasures.xaml
    /// </summary>
    public partial class MachineMeasures : UserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use the one inherited from the parent.
        /// </summary>
        public MachineMeasures()
        {
            InitializeComponent();
        }
    }
}
