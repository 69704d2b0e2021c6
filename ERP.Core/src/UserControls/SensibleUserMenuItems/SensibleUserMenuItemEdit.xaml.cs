/*
 * Code-behind for a control that edits a menu item, identified by its id, within an editable list
 * view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    public partial class SensibleUserMenuItemEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor sets no DataContext.
        /// </summary>
        public SensibleUserMenuItemEdit()
        {
            InitializeComponent();
        }

        public SensibleUserMenuItemEdit(IEditableListViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem> editableListViewModel, int sensibleUserMenuItemId)
        {
            InitializeComponent();
            // Unlike the other controls, DataContext is assigned after InitializeComponent, so
            // XAML bindings resolve against it once it is set; only the item's id is passed on.
            DataContext = new SensibleUserMenuItemEditViewModel(editableListViewModel, sensibleUserMenuItemId);
        }
    }
}
