/*
 * Code-behind for the customer search list control; it only loads its XAML and, unlike most of
 * these controls, does not implement DynaUserControl.
 */
using ERP.Core.ViewModels.CustomersView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersView
{
    /// <summary>
    /// Logica di interazione per CustomersDynaSearchList.xaml
    /// </summary>
    public partial class CustomersDynaSearchList : UserControl
    {
        public CustomersDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
