using System.Windows.Controls;

namespace ERP.Core.UserControls.PaymentMethods
{
    /// <summary>
    /// Logica di interazione per PaymentMethodView.xaml
    /// </summary>
    public partial class PaymentMethodView : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set; the view shows whatever the parent provides.
        /// </summary>
        public PaymentMethodView()
        {
            InitializeComponent();
        }
    }
}
