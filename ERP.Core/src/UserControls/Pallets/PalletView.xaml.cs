/*
 * Code-behind for a control that displays one pallet. Its constructors differ only in the
 * DataContext they set: none, a PalletViewViewModel for the pallet alone, or one tied to an
 * editable pallet list.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletView : UserControl, DynaUserControl
    {
        public PalletView()
        {
            InitializeComponent();
        }

        public PalletView(Models.PalletModel model)
        {
            // Used when no editable list owns the pallet; the view model receives null as its
            // second argument instead of a list.
            DataContext = new PalletViewViewModel(model, null);
            InitializeComponent();
        }

        public PalletView(PalletsEditableListViewModel editableListViewModel, Models.PalletModel model)
        {
            DataContext = new PalletViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
