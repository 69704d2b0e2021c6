/*
 * Code-behind for the form that adds a BomRouting, marked as a DynaUserControl; both constructors,
 * including the one taking an editable list view model and a BomRoutingModel, load the XAML and
 * set no DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.BomRoutings
{
    /// <summary>
    /// Logica di interazione per BomRoutingAdd.xaml
    /// </summary>
    public partial class BomRoutingAdd : UserControl, DynaUserControl
    {
        public BomRoutingAdd()
        {
            InitializeComponent();
        }

        public BomRoutingAdd(IEditableListViewModel<BomRoutingModel, BomRouting> editableListViewModel, BomRoutingModel model)
        {
            InitializeComponent();
        }
    }
}
