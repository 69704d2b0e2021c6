/*
 * Code-behind for a pallet movement edit control implementing DynaUserControl; one constructor
 * only loads markup, the other wraps an editable list view model and a movement model in a
 * PalletMovementsEditViewModel used as data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovements
{
    public partial class PalletMovementEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletMovementEdit()
        {
            InitializeComponent();
        }

        public PalletMovementEdit(IEditableListViewModel<PalletMovementModel, PalletMovement> editableListViewModel, PalletMovementModel model)
        {
            // Set ahead of InitializeComponent so bindings created from the markup see this view
            // model immediately.
            DataContext = new PalletMovementsEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
