/*
 * Builds a BomStatusEditViewModel from the parent editable-list view model and a BOM status id,
 * and makes it this control's data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomStatus
{
    using System.Windows;

    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for BomStatusEdit.xaml
    /// </summary>
    public partial class BomStatusEdit : UserControl, DynaUserControl
    {
        public BomStatusEdit()
        {
            this.InitializeComponent();
        }

        public BomStatusEdit(BomStatusEditableListViewModel editableListViewModel, int bomStatusId)
        {
            // Set ahead of InitializeComponent so bindings created from the XAML resolve against
            // this view model.
            this.DataContext = new BomStatusEditViewModel(editableListViewModel, bomStatusId);
            this.InitializeComponent();
        }
    }
}
