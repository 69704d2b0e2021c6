/*
 * Code-behind for a pallet join control. One constructor only loads the XAML. The other builds a
 * PalletJoinViewModel from the pallet, the database context and the hosting DynaWindow.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletJoin : UserControl, DynaUserControl
    {
        public PalletJoin()
        {
            InitializeComponent();
        }

        public PalletJoin(PalletModel model, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            // The window is handed to the view model together with the pallet and the context, so
            // the view model can reach the window that hosts it.
            DataContext = new PalletJoinViewModel(model, dbContext, window);
            InitializeComponent();
        }
    }
}
