/*
 * Builds a BrandAddViewModel from the parent brands editable-list view model and the brand model
 * to add, and uses it as this control's data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Brands
{
    #region

    using System.Windows;

    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    #endregion

    /// <summary>
    /// Interaction logic for BrandAdd.xaml
    /// </summary>
    public partial class BrandAdd : UserControl, DynaUserControl
    {
        public BrandAdd()
        {
            this.InitializeComponent();
        }

        public BrandAdd(BrandsEditableListViewModel editableListViewModel, BrandModel model)
        {
            // Set before InitializeComponent so the XAML bindings attach to this view model as
            // they are created.
            this.DataContext = new BrandAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
