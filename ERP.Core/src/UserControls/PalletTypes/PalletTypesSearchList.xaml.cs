/*
 * Search list of pallet types. The main constructor passes a pallet type id and an optional host
 * window into a new search view model, which serves as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Logica di interazione per PalletTypesSearchList.xaml
    /// </summary>
    public partial class PalletTypesSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings take the one inherited from the parent element.
        /// </summary>
        public PalletTypesSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dynaWindow defaults to null, and the view model receives that null unchanged when no
        /// window is given.
        /// </summary>
        public PalletTypesSearchList(int palletTypeId, ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
        {
            DataContext = new PalletTypesSearchListViewModel(palletTypeId, dynaWindow);
            InitializeComponent();
        }
    }
}
