using System.Windows;

namespace ERP.Core.UserControls.CashRegisterMovements
{
    /// <summary>
    /// Logica di interazione per CashRegisterMovements.xaml
    /// </summary>
    public partial class CashRegisterMovements
    {
        public CashRegisterMovements()
        {
            // No DataContext is set here, so this control uses whatever DataContext it inherits
            // from its parent.
            InitializeComponent();
        }
    }
}
