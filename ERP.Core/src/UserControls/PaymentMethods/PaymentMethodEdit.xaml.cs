/*
 * Backs a WPF control for editing a payment method; unlike the add control it receives only the
 * record id, which the edit view model gets alongside the owning list view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaymentMethods
{
    /// <summary>
    /// Logica di interazione per PaymentMethodEdit.xaml
    /// </summary>
    public partial class PaymentMethodEdit : UserControl, DynaUserControl
    {
        public PaymentMethodEdit()
        {
            InitializeComponent();
        }

        public PaymentMethodEdit(PaymentMethodsEditableListViewModel editableListViewModel, int paymentMethodId)
        {
            DataContext = new PaymentMethodEditViewModel(editableListViewModel, paymentMethodId);

            InitializeComponent();
        }
    }
}
