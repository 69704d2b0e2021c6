/*
 * WPF user control whose only constructor loads the XAML; no data context is assigned here, so it
 * uses whatever it inherits or a caller sets.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using ERP.Database;
using ERP.Core.UserControls.Styles.Components.Grids;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveriesInlineEditableList : UserControl, DynaUserControl
    {
        public DeliveriesInlineEditableList() => this.InitializeComponent();
    }
}
