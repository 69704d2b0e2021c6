/*
 * Hosts the form for editing a tray assembly cost: the two-argument constructor passes the list
 * view model and bankId to a new TrayAssemblyCostEditViewModel that the XAML binds to.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.TrayAssemblyCosts
{
    public partial class TrayAssemblyCostEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        /// <summary>
        /// Creates no view model, so DataContext is inherited from the enclosing element.
        /// </summary>
        public TrayAssemblyCostEdit()
        {
            InitializeComponent();
        }

        public TrayAssemblyCostEdit(IEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost> editableListViewModel, int bankId)
        {
            this.DataContext = new TrayAssemblyCostEditViewModel(editableListViewModel, bankId);
            InitializeComponent();
        }
    }
}
