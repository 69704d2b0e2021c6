/*
 * Code-behind for the routings section, which only loads its markup and re-reads an items
 * control's source whenever that control becomes visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.Routings
{
    /// <summary>
    /// Interaction logic for Routings.xaml
    /// </summary>
    public partial class Routings : UserControl
    {
        public Routings()
        {
            InitializeComponent();
        }

        private void ItemsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to visible triggers the refresh. UpdateTarget pulls ItemsSource again
            // from the binding's source, so data changed while hidden shows up.
            if ((bool)e.NewValue)
                (sender as ItemsControl).GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }
    }
}
