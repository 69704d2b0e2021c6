/*
 * A TextBlock that shows an item's translated text and lets the user drag that item elsewhere.
 * Text and styling are applied once on first load and again each time the UI culture changes; the
 * culture handler is removed on unload. Moving the mouse with the left button held starts a drag
 * whose DataObject carries a clone of the item data and an Add operation type, under two string
 * keys that a drop target must read back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infralution.Localization.Wpf;

namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    ///     Interaction logic for ItemButton.xaml
    /// </summary>
    public partial class ItemButton : TextBlock
    {
        /// <summary>
        /// Registered without metadata, so the default is null; Init, WidgetClassName and
        /// OnMouseMove all dereference it, so it must be set before the control loads or is
        /// dragged.
        /// </summary>
        public static readonly DependencyProperty WidgetDataProperty =
            DependencyProperty.Register("WidgetData", typeof(ItemData), typeof(ItemButton));

        public ItemData WidgetData
        {
            get => (ItemData)GetValue(WidgetDataProperty);
            set => SetValue(WidgetDataProperty, value);
        }

        public ItemButton()
        {
            //register to Loaded and Unloaded events
            Loaded += OnLoad;
            // The culture subscription is made only here, on a static event, so it lasts until the
            // control is unloaded.
            Unloaded += OnUnload;

            //add event listener for language change
            CultureManager.UICultureChanged += OnCurrentCulturePropertyChanged;
        }

        private void OnCurrentCulturePropertyChanged(object sender, EventArgs e)
        {
            //init
            Init();
        }

        private void OnUnload(object sender, RoutedEventArgs e)
        {
            //remove event listener
            CultureManager.UICultureChanged -= OnCurrentCulturePropertyChanged;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            //init
            Init();

            //unreg 'Loaded' event to prevent multiple triggers of init method
            Loaded -= OnLoad;
        }

        public void Init()
        {
            //text
            Text = WidgetData.Translated;

            //default UI settings
            Padding = new Thickness(5);
            FontSize = 15;
            // TryFindResource returns null when the key is missing, and the cast yields null for a
            // non-Brush resource; either way Foreground is set to null.
            Foreground = TryFindResource("PrimaryHueMidBrush") as Brush;
            TextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// For example, an item named "Clock" gives "ClockWidget".
        /// </summary>
        private string WidgetClassName => string.Format("{0}Widget", WidgetData.Name);

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // DoDragDrop blocks until the drop finishes or is cancelled, so one drag runs per
            // press.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Console.WriteLine("WdgTextBlock OnMouseMove pressed '{0}'", WidgetData.ToString());
                var data = new DataObject();
                data.SetData("WidgetDragAndDropData", WidgetData.Clone());
                data.SetData("WidgetDragAndDropType", WdgDragOperationType.Add);
                DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }
}
