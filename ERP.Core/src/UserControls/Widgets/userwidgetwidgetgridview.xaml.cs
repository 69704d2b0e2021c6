/*
 * Grid cell that hosts a user widget; its second constructor binds a
 * UserWidgetWidgetGridViewViewModel built from the widget list view model and the cell's model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Widgets
{
    public partial class UserWidgetWidgetGridView : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML only and leaves DataContext to be inherited.
        /// </summary>
        public UserWidgetWidgetGridView()
        {
            InitializeComponent();
        }
        public UserWidgetWidgetGridView(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
        {
            DataContext = new ViewModels.UserWidgetWidgetGridViewViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
