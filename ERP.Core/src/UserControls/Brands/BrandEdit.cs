/*
 * Builds a BrandEditViewModel from the parent brands editable-list view model and a brand id, and
 * makes it this control's data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Brands
{
    #region

    using System.Windows;

    using ERP.Core.ViewModels;

    #endregion

    /// <summary>
    /// Interaction logic for BrandEdit.xaml
    /// </summary>
    public partial class BrandEdit : UserControl, DynaUserControl
    {
        public BrandEdit()
        {
            this.InitializeComponent();
        }

        public BrandEdit(BrandsEditableListViewModel editableListViewModel, int brandId)
        {
            // Assigned ahead of InitializeComponent so bindings built from the XAML resolve
            // against the view model.
            this.DataContext = new BrandEditViewModel(editableListViewModel, brandId);
            this.InitializeComponent();
        }
    }
}
