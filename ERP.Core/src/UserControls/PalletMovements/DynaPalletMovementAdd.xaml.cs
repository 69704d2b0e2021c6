/*
 * Code-behind for a pallet movement add control that implements DynaUserControl and has two
 * constructors. The parameterless one only loads markup and sets no data context. The other builds
 * an add view model from the inner editable list view model, the movement model and a database
 * context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovements
{
    public partial class DynaPalletMovementAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public DynaPalletMovementAdd()
        {
            InitializeComponent();
        }

        public DynaPalletMovementAdd(BaseInnerEditableListViewModel<PalletMovementModel, PalletMovement> innerEditableListViewModel, PalletMovementModel entityModel, ErpDatabaseContainer dbContext)
        {
            // The database context is passed through unchanged to the view model, which is created
            // before the markup loads.
            DataContext = new DynaPalletMovementAddViewModel(innerEditableListViewModel, entityModel, dbContext);
            InitializeComponent();
        }

        #endregion
    }
}
