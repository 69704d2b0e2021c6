/*
 * Edit form for one pallet type quality, identified by its id. The id and the owning editable list
 * view model go to a new edit view model, which becomes the DataContext before InitializeComponent
 * builds the bindings.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PalletTypeQualities
{
    /// <summary>
    /// Logica di interazione per PalletTypeQualityEdit.xaml
    /// </summary>
    public partial class PalletTypeQualityEdit : UserControl, DynaUserControl
    {

        public PalletTypeQualityEdit(BaseEditableListViewModel<PalletTypeQualityModel, Database.PalletTypeQuality> editableListViewModel, int PalletTypeQualityId)
        {
            DataContext = new PalletTypeQualityEditViewModel(editableListViewModel, PalletTypeQualityId);
            InitializeComponent();
        }
    }
}
