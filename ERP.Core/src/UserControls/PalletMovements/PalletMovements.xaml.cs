/*
 * Code-behind for a control that shows the movements of one product transaction. The constructor
 * wraps the transaction and the database context in a PalletMovementsViewModel and makes it the
 * DataContext.
 */
using ERP.Core.ViewModels.PalletMovements;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.PalletMovements
{
    /// <summary>
    /// Lógica de interacción para PalletMovements.xaml
    /// </summary>
    public partial class PalletMovements : UserControl
    {
        public PalletMovements(ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent, so the elements built from
            // XAML inherit it as their DataContext as they are created.
            DataContext = new PalletMovementsViewModel(productTransaction, dbContext);
            InitializeComponent();
        }
    }
}
