/*
 * Code-behind for a pallet movement add control implementing DynaUserControl; besides a
 * parameterless constructor that only loads markup, it offers one that wraps an editable list view
 * model and a movement model in an add view model set as data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovements
{
    public partial class PalletMovementAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public PalletMovementAdd()
        {
            InitializeComponent();
        }

        public PalletMovementAdd(IEditableListViewModel<PalletMovementModel, PalletMovement> editableListViewModel, PalletMovementModel model)
        {
            // Created before InitializeComponent so the markup's bindings resolve against it
            // straight away.
            DataContext = new PalletMovementAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
