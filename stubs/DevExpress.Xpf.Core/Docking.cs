// Stand-in for DevExpress.Xpf.Docking (DevExpress WPF), which NuGet does not serve here: a tabbed document area made of plain WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    /// <summary>Hosts one layout group and hands out the controller that adds and closes panels.</summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(
            nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager),
            new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).Content = e.NewValue));

        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        public LayoutGroup LayoutRoot
        {
            get => (LayoutGroup)GetValue(LayoutRootProperty);
            set => SetValue(LayoutRootProperty, value);
        }

        public DockController DockController { get; }

        /// <summary>Brings a panel to the front of its group.</summary>
        public void Activate(DocumentPanel item)
        {
            if (item?.Parent is DocumentGroup group)
                group.SelectedItem = item;
        }
    }

    public class DockController
    {
        private readonly DockLayoutManager _manager;

        public DockController(DockLayoutManager manager)
        {
            _manager = manager;
        }

        /// <summary>Loads the XAML component at <paramref name="uri"/> into a new panel of <paramref name="group"/>.</summary>
        public DocumentPanel AddDocumentPanel(DocumentGroup group, Uri uri)
        {
            var panel = new DocumentPanel { Content = Application.LoadComponent(uri) };
            group.Items.Add(panel);
            return panel;
        }

        public bool Close(DocumentPanel item)
        {
            if (item?.Parent is not DocumentGroup group)
                return false;
            group.Items.Remove(item);
            return true;
        }
    }

    /// <summary>A group of layout items laid out in one direction.</summary>
    public class LayoutGroup : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(LayoutGroup), new PropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
    }

    /// <summary>Document panels shown as tabs.</summary>
    public class DocumentGroup : TabControl
    {
    }

    /// <summary>One tab of a document group; <see cref="Caption"/> is its header.</summary>
    public class DocumentPanel : TabItem
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            nameof(Caption), typeof(object), typeof(DocumentPanel),
            new PropertyMetadata(null, (d, e) => ((DocumentPanel)d).Header = e.NewValue));

        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register(
            nameof(AllowClose), typeof(bool), typeof(DocumentPanel), new PropertyMetadata(true));

        public object Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool AllowClose
        {
            get => (bool)GetValue(AllowCloseProperty);
            set => SetValue(AllowCloseProperty, value);
        }

        /// <summary>The element the panel shows.</summary>
        public UIElement Control => Content as UIElement;
    }
}
