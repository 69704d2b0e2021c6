/*
 * Cash register list control that creates its own CashRegistersViewModel as DataContext.
 */
using ERP.Core.ViewModels;
using Microsoft.Win32;
using System.Windows;

namespace ERP.Core.UserControls.CashRegisters
{
    public partial class CashRegisters
    {
        public CashRegisters()
        {
            DataContext = new CashRegistersViewModel();
            InitializeComponent();
        }
    }
}
