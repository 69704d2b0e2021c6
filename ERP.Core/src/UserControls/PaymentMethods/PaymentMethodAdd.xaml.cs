/*
 * Backs a WPF control for adding a payment method: one constructor binds it to an add view model
 * built from the owning list view model and the model being added.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaymentMethods
{
    /// <summary>
    /// Logica di interazione per PaymentMethodAdd.xaml
    /// </summary>
    public partial class PaymentMethodAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no arguments, DataContext stays unset and is inherited from the parent element.
        /// </summary>
        public PaymentMethodAdd()
        {
            InitializeComponent();
        }

        public PaymentMethodAdd(PaymentMethodsEditableListViewModel editableListViewModel, PaymentMethodModel model)
        {
            DataContext = new PaymentMethodAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
