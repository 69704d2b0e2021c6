using System.Windows.Controls;

namespace ERP.Core.UserControls.DepositsView
{
    /// <summary>
    /// Logica di interazione per DepositsDynaSearchList.xaml
    /// </summary>
    public partial class DepositsDynaSearchList : UserControl
    {
        public DepositsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
