/*
 * Shows one return row: the returnRowId passed in goes to a new ReturnManagerViewModel, which
 * becomes the data context.
 */
using ERP.Core.ViewModels.ReturnsManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ReturnsManager
{
    /// <summary>
    /// Logica di interazione per ReturnManager.xaml
    /// </summary>
    public partial class ReturnManager : UserControl
    {
        public ReturnManager(int returnRowId)
        {
            DataContext = new ReturnManagerViewModel(returnRowId);
            InitializeComponent();
        }
    }
}
