/*
 * Add form for a machine section. One constructor only loads the XAML; the other first binds an
 * add view model built from the parent inner list and the new model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineSections
{
    public partial class MachineSectionAdd : UserControl, DynaUserControl
    {
        public MachineSectionAdd() {
            InitializeComponent();
        }
        public MachineSectionAdd(MachineSectionsInnerEditableListViewModel innerEditableListViewModel, MachineSectionModel model) {
            // Set before InitializeComponent so the elements inherit it as soon as they are
            // created.
            DataContext = new MachineSectionAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
