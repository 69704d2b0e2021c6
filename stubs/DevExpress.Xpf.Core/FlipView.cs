// Stand-in for DevExpress.Xpf.WindowsUI.FlipView (DevExpress WPF), which NuGet does not serve here: shows the selected one of its items.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace DevExpress.Xpf.WindowsUI
{
    public class FlipView : Selector
    {
        public FlipView()
        {
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty,
                new Binding(nameof(SelectedItem)) { RelativeSource = RelativeSource.TemplatedParent });
            // The template shows only the selected item, with no navigation buttons, unlike
            // DevExpress's FlipView.
            Template = new ControlTemplate(typeof(FlipView)) { VisualTree = presenter };
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
                SelectedIndex = 0;
        }
    }
}
