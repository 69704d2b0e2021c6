using System.Windows.Controls;

namespace ERP.Core.UserControls.PaymentMethods
{
    /// <summary>
    /// Logica di interazione per Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        /// <summary>
        /// Unlike the status selector, this one does not derive from BaseSelector.
        /// </summary>
        public Selector()
        {
            InitializeComponent();
        }
    }
}
