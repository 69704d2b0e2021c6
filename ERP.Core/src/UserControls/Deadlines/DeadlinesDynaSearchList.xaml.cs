/*
 * WPF user control that only loads its XAML and sets no data context.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deadlines
{
    public partial class DeadlinesDynaSearchList : UserControl
    {
        public DeadlinesDynaSearchList() => this.InitializeComponent();
    }
}
