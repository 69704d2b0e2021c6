/*
 * Hosts the form for adding a tray assembly cost: the two-argument constructor builds a
 * TrayAssemblyCostAddViewModel from the list view model and model, and the XAML binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.TrayAssemblyCosts
{
    public partial class TrayAssemblyCostAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public TrayAssemblyCostAdd()
        {
            InitializeComponent();
        }

        public TrayAssemblyCostAdd(IEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost> editableListViewModel, TrayAssemblyCostModel model)
        {
            // Set before InitializeComponent so the XAML bindings find the view model as they
            // load.
            this.DataContext = new TrayAssemblyCostAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
