/*
 * WPF user control that only loads its XAML; it assigns no data context, so the inherited one
 * applies.
 */
using ERP.Core.ViewModels;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveryConditions : UserControl, DynaUserControl
    {
        public DeliveryConditions() => this.InitializeComponent();
    }
}
