using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// Aquest control és una visualització d'una taula amb la possibilitat de fer edicions
    /// </summary>
    public partial class PalletsViewList : UserControl, DynaUserControl
    {
        public PalletsViewList()
        {
            // Every instance builds its own list view model with true; no constructor accepts one
            // from outside.
            DataContext = new PalletsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
