/*
 * Edit form for a machine section. One constructor only loads the XAML; the other first binds an
 * edit view model built from the parent inner list and the existing model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineSections
{
    public partial class MachineSectionEdit : UserControl, DynaUserControl
    {
        public MachineSectionEdit() {
            InitializeComponent();
        }
        public MachineSectionEdit(MachineSectionsInnerEditableListViewModel innerEditableListViewModel, MachineSectionModel model) {
            // Set before InitializeComponent so the elements inherit it as soon as they are
            // created.
            DataContext = new MachineSectionEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
