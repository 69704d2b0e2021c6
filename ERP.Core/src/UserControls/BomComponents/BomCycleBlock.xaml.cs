/*
 * Shows an item as a draggable block. WidgetData, a dependency property, supplies the item. On the
 * first Loaded event, Init adds a BomCycleBlockData child, bound to the item's ContentDataContext,
 * to Contenuto. A mouse move with the left button down starts a drag carrying a clone of the item,
 * marked as an Add operation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.BomComponents
{
    using ERP.Core.UserControls.ItemsGrid;

    /// <summary>
    /// Interaction logic for BomCycleBlock.xaml
    /// </summary>
    public partial class BomCycleBlock : UserControl, DynaUserControl
    {
        /// <summary>
        /// Being a dependency property lets WidgetData be bound from XAML, but nothing reacts when
        /// it changes after the control has loaded.
        /// </summary>
        public static readonly DependencyProperty WidgetDataProperty = DependencyProperty.Register("WidgetData", typeof(ItemData), typeof(BomCycleBlock));

        public ItemData WidgetData
        {
            get { return (ItemData)this.GetValue(WidgetDataProperty); }
            set { this.SetValue(WidgetDataProperty, value); }
        }
        public BomCycleBlock()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.OnLoad);
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            this.Init();
            // Detaching after the first call stops a later Loaded event, raised when the control
            // is re-parented, from adding another BomCycleBlockData child.
            this.Loaded -= new RoutedEventHandler(this.OnLoad);
        }

        public void Init()
        {
            // Both WidgetData and its ContentDataContext must be set, otherwise the block is left
            // without content.
            if (this.WidgetData != null && this.WidgetData.ContentDataContext != null)
            {
                this.Contenuto.Children.Add(new BomCycleBlockData { DataContext = this.WidgetData.ContentDataContext });
            }
        }

        private string WidgetClassName => $"{this.WidgetData.Name}Widget";
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Console.WriteLine("WdgTextBlock OnMouseMove pressed '{0}'", this.WidgetData.ToString());
                DataObject dataObject = new DataObject();
                dataObject.SetData("WidgetDragAndDropData", this.WidgetData.Clone());
                dataObject.SetData("WidgetDragAndDropType", WdgDragOperationType.Add);
                // This call runs until the user drops or cancels; the receiver gets the cloned
                // item and the Add type under the two format names.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }
}
