/*
 * Backs the editable list of payment methods; each instance builds its own list view model as
 * DataContext before InitializeComponent, so it is already in place when the markup elements are
 * created.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaymentMethods
{
    /// <summary>
    /// Logica di interazione per PaymentMethodsEditableList.xaml
    /// </summary>
    public partial class PaymentMethodsEditableList : UserControl, DynaUserControl
    {
        public PaymentMethodsEditableList()
        {
            DataContext = new PaymentMethodsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
