/*
 * Code-behind for a pallet entry control with two constructors. The parameterless one only loads
 * the XAML. The other builds a PalletAddViewModel from the parent add view model, the shared
 * pallet collection and the pallet model.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ERP.Core.ViewModels;


namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so the control uses whatever its parent element supplies.
        /// </summary>
        public PalletAdd()
        {
            InitializeComponent();
        }
        public PalletAdd(PalletsInventoryAddViewModel palletsInventoryAddViewModel, ObservableCollection<Models.PalletModel> observableCollection, Models.PalletModel model)
        {
            DataContext = new PalletAddViewModel(palletsInventoryAddViewModel, observableCollection, model);
            InitializeComponent();
        }
    }
}
