/*
 * Shows a BOM product item and lets the user drag it elsewhere. WidgetData is a dependency
 * property that is read when the control first loads. If WidgetData and its ContentDataContext are
 * present at that point, a BomProductBlockData child bound to that context is added to Contenuto.
 * Moving the mouse with the left button held starts a drag that carries a clone of WidgetData and
 * an Add operation type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static System.Console;
using ERP.Core.UserControls.ItemsGrid;

namespace ERP.Core.UserControls.BomComponents
{
    public partial class BomProductBlock : UserControl, DynaUserControl
    {
        public BomProductBlock()
        {
            InitializeComponent();
            // Init waits for Loaded because WidgetData has not yet been set while the constructor
            // runs.
            Loaded += OnLoad;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            Init();
            // Unsubscribing means Init runs only on the first load, so a reloaded control does not
            // add a second child.
            Loaded -= OnLoad;
        }

        public void Init()
        {
            // Without data or a content context, nothing is added and Contenuto stays empty.
            if (WidgetData == null || WidgetData.ContentDataContext == null)
            {
                return;
            }

            var bloccoContenutoDati = new BomProductBlockData { DataContext = WidgetData.ContentDataContext  };
            Contenuto.Children.Add(bloccoContenutoDati);
        }

        public ItemData WidgetData
        {
            get => (ItemData)GetValue(WidgetDataProperty);
            set => SetValue(WidgetDataProperty, value);
        }

        public static readonly DependencyProperty WidgetDataProperty =
            DependencyProperty.Register("WidgetData", typeof(ItemData), typeof(BomProductBlock));

        /// <summary>
        /// For example, a WidgetData named "Cutter" gives "CutterWidget".
        /// </summary>
        private string WidgetClassName => $"{WidgetData.Name}Widget";

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A drag starts only while the left button is held; plain mouse movement does nothing.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            WriteLine("WdgTextBlock OnMouseMove pressed '{0}'", WidgetData.ToString());

            var dataObject = new DataObject();
            // Drop targets look up these two entries by their format names, so the names must
            // match on both sides.
            dataObject.SetData("WidgetDragAndDropData", WidgetData.Clone());
            dataObject.SetData("WidgetDragAndDropType", WdgDragOperationType.Add);
            DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
        }

    }
}
