/*
 * Only loads its XAML and sets no data context, so its bindings resolve against whatever data
 * context WPF inherits from the parent element or the host assigns.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.MachineAvailableFlutes
{
    /// <summary>
    /// Logica di interazione per MachineAvailableFlutesInnerEditableList.xaml
    /// </summary>
    public partial class MachineAvailableFlutesInnerEditableList : UserControl, DynaUserControl
    {

        public MachineAvailableFlutesInnerEditableList()
        {
            InitializeComponent();
        }

    }
}
