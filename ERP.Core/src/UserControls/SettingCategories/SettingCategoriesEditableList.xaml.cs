/*
 * Code-behind for the setting category list, which creates its own view model before the markup
 * loads so bindings resolve against it.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SettingCategories
{
    public partial class SettingCategoriesEditableList : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SettingCategoriesEditableList()
        {
            this.DataContext = new SettingCategoriesEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
