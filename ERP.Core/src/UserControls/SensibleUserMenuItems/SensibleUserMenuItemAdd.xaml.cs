/*
 * Code-behind for the WPF control that adds a SensibleUserMenuItem. Its parameterless constructor
 * leaves DataContext unset. The two-argument constructor wraps the owning editable list view model
 * and the model being filled in a SensibleUserMenuItemAddViewModel.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    /// <summary>
    /// Lógica de interacción para SensibleUserMenuItemAdd.xaml
    /// </summary>
    public partial class SensibleUserMenuItemAdd : UserControl, DynaUserControl
    {
        public SensibleUserMenuItemAdd()
        {
            InitializeComponent();
        }

        public SensibleUserMenuItemAdd(IEditableListViewModel<SensibleUserMenuItemModel, Database.SensibleUserMenuItem> editableListViewModel, SensibleUserMenuItemModel sensibleUserMenuItemModel)
        {
            // DataContext is assigned before InitializeComponent, so bindings built while the XAML
            // loads already see the add view model.
            this.DataContext = new ViewModels.SensibleUserMenuItems.SensibleUserMenuItemAddViewModel(editableListViewModel, sensibleUserMenuItemModel);
            InitializeComponent();
        }
    }
}
