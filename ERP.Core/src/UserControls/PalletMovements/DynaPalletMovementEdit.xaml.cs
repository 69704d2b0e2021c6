/*
 * Code-behind for a pallet movement edit control implementing DynaUserControl. The parameterless
 * constructor only loads markup. The other constructor takes the movement by id rather than as a
 * model and gives it to an edit view model together with the inner list view model and a database
 * context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovements
{
    public partial class DynaPalletMovementEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public DynaPalletMovementEdit()
        {
            InitializeComponent();
        }

        public DynaPalletMovementEdit(BaseInnerEditableListViewModel<PalletMovementModel, PalletMovement> innerEditableListViewModel, int palletMovementId, ErpDatabaseContainer dbContext)
        {
            // The view model receives only the id, not a loaded model, along with the context it
            // is given.
            DataContext = new DynaPalletMovementEditViewModel(innerEditableListViewModel, palletMovementId, dbContext);
            InitializeComponent();
        }

        #endregion
    }
}
