/*
 * Code-behind for the customer mark-ups editable list; the constructor only loads the XAML, so the
 * control's bindings resolve against whatever DataContext it inherits from its parent.
 */
using System.Windows.Controls;

using System.Windows;

using ERP.Core.ViewModels;
using ERP.Core.Models;


namespace ERP.Core.UserControls.CustomerMarkUps
{
    /// <summary>
    /// Logica di interazione per CustomerMarkUpsInnerEditableList.xaml
    /// </summary>
    public partial class CustomerMarkUpsInnerEditableList : UserControl, DynaUserControl
    {
        public CustomerMarkUpsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
