/*
 * Code-behind for the customer editable-list actions control; it only loads the markup and sets no
 * DataContext here, so its behaviour is defined in the XAML.
 */
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per CustomersEditableListActions.xaml
    /// </summary>
    public partial class CustomersEditableListActions : UserControl
    {
        public CustomersEditableListActions()
        {
            InitializeComponent();
        }
    }
}
