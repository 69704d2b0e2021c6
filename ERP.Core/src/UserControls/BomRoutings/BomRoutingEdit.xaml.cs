/*
 * Code-behind for the form that edits a BomRouting; it offers a parameterless constructor and one
 * taking an editable list view model plus a BomRoutingModel, and each only calls
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.BomRoutings
{
    /// <summary>
    /// Logica di interazione per BomRoutingEdit.xaml
    /// </summary>
    public partial class BomRoutingEdit : UserControl, DynaUserControl
    {
        public BomRoutingEdit()
        {
            InitializeComponent();
        }

        public BomRoutingEdit(IEditableListViewModel<BomRoutingModel, BomRouting> editableListViewModel, BomRoutingModel model)
        {
            InitializeComponent();
        }
    }
}
