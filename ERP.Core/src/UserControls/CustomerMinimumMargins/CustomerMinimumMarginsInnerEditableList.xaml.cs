/*
 * Code-behind for the customer minimum margins editable list; the constructor only loads the XAML,
 * and the DataContext is left to be inherited from the parent element.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.CustomerMinimumMargins
{
    /// <summary>
    /// Logica di interazione per CustomerMinimumMarginsInnerEditableList.xaml
    /// </summary>
    public partial class CustomerMinimumMarginsInnerEditableList : UserControl, DynaUserControl
    {
        public CustomerMinimumMarginsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
