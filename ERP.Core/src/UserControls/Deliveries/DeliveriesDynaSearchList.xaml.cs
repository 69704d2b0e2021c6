/*
 * WPF user control that only loads its XAML and sets no data context here.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveriesDynaSearchList : UserControl
    {
        public DeliveriesDynaSearchList() => this.InitializeComponent();
    }
}
