/*
 * Add form for a pallet type quality. The caller passes the editable list view model that owns the
 * list and the model to fill in, and both go to a new add view model that is set as DataContext
 * before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.PalletTypeQualities
{
    /// <summary>
    /// Logica di interazione per PalletTypeQualityAdd.xaml
    /// </summary>
    public partial class PalletTypeQualityAdd : UserControl, DynaUserControl
    {

        public PalletTypeQualityAdd(BaseEditableListViewModel<PalletTypeQualityModel, PalletTypeQuality> editableListViewModel, PalletTypeQualityModel model)
        {
            DataContext = new PalletTypeQualityAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
