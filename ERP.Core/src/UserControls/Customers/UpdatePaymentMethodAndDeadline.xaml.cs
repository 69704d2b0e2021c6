/*
 * Code-behind that builds its view model from three ids (payment method, deadline and customer)
 * and sets it as DataContext before loading the markup.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per UpdatePaymentMethodAndDeadline.xaml
    /// </summary>
    public partial class UpdatePaymentMethodAndDeadline : UserControl, DynaUserControl
    {
        public UpdatePaymentMethodAndDeadline(int paymentMethodId, int deadlineId, int customerId)
        {
            // The ids are passed on unchanged and in that order, with no check here, so zero or
            // unknown ids reach the view model as given.
            DataContext = new UpdatePaymentMethodAndDeadlineViewModel(paymentMethodId, deadlineId, customerId);
            InitializeComponent();
        }
    }
}
