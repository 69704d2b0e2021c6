/*
 * The edit form for an appearance. The parameterless constructor only loads the XAML; the other
 * builds an edit view model from the parent editable list view model and the appearance id, set
 * before loading.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Appearances
{
    /// <summary>
    /// Interaction logic for AppearanceEdit.xaml
    /// </summary>
    public partial class AppearanceEdit : UserControl, DynaUserControl
    {
        public AppearanceEdit()
        {
            this.InitializeComponent();
        }

        public AppearanceEdit(
            AppearancesEditableListViewModel editableListViewModel,
            int appearanceId
            )
        {
            this.DataContext = new AppearanceEditViewModel(editableListViewModel, appearanceId);
            this.InitializeComponent();
        }
    }
}
