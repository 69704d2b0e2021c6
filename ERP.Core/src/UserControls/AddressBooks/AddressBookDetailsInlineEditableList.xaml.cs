/*
 * Code-behind that only loads the XAML; it sets no DataContext, so it inherits one from its parent
 * unless the markup sets one.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AddressBooks
{
    public partial class AddressBookDetailsInlineEditableList : System.Windows.Controls.UserControl
    {
        public AddressBookDetailsInlineEditableList()
        {
            InitializeComponent();
        }
    }
}
