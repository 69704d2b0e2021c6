/*
 * Code-behind for the passive charges editable list; its constructor only loads the XAML and sets
 * no DataContext in code.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PassiveCharges
{
    /// <summary>
    /// Interaction logic for PassiveChargesEditableList.xaml
    /// </summary>
    public partial class PassiveChargesEditableList : UserControl, DynaUserControl
    {
        public PassiveChargesEditableList()
        {
            InitializeComponent();
        }
    }
}
