using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    /// Defines the <see cref="IItemDataWithSequence" />.
    /// </summary>
    public interface IItemDataWithSequence
    {
        /// <summary>
        /// Gets or sets the Sequence.
        /// </summary>
        int Sequence { get; set; }
    }

    /// <summary>
    /// Defines the <see cref="WdgDragOperationType" />.
    /// </summary>
    public enum WdgDragOperationType
    {
        /// <summary>
        /// Defines the Add.
        /// </summary>
        Add,

        /// <summary>
        /// Defines the Move.
        /// </summary>
        Move,

        /// <summary>
        /// Defines the ResizeWidth.
        /// </summary>
        ResizeWidth,

        /// <summary>
        /// Defines the ResizeHeight.
        /// </summary>
        ResizeHeight,

        /// <summary>
        /// Defines the ResizeBoth.
        /// </summary>
        ResizeBoth,

        /// <summary>
        /// Defines the Remove.
        /// </summary>
        Remove,

        /// <summary>
        /// A widget dragged into the grid from outside it.
        /// </summary>
        None
    }

    /// <summary>
    /// A grid of equal cells on which widgets (<see cref="ItemData"/>) are placed, moved and
    /// resized by dragging. Each cell is an <see cref="ItemPlaceholder"/>; the cell at a widget's
    /// top-left corner spans the widget and shows it, the others it covers are taken by it.
    /// </summary>
    public class ItemsGrid : Grid
    {
        private static readonly Brush HighlightBrush = new SolidColorBrush(Color.FromArgb(64, 0, 120, 215));

        private ItemPlaceholder[,] _placeholders = new ItemPlaceholder[0, 0];

        public ItemsGrid()
        {
            Widgets = new ObservableCollection<ItemData>();
            Widgets.CollectionChanged += OnWidgetsChanged;
        }

        /// <summary>
        /// The widgets placed on the grid; adding or removing one places or removes it.
        /// </summary>
        public ObservableCollection<ItemData> Widgets { get; }

        /// <summary>
        /// The links drawn between widgets.
        /// </summary>
        public List<WdgLinkData> Links { get; } = new List<WdgLinkData>();

        public int RowsCount => _placeholders.GetLength(0);

        public int ColumnsCount => _placeholders.GetLength(1);

        /// <summary>
        /// When true, a widget is dragged only while its cell is out of its own edit mode;
        /// otherwise the grid's edit state decides.
        /// </summary>
        public bool UseCellEditMode { get; set; }

        /// <summary>
        /// The kind of the drop being handled, or null.
        /// </summary>
        public WdgDragOperationType? LastOperationType { get; set; }

        public Action<ItemData, WdgDragOperationType> OnWidgetDrop { get; set; }

        /// <summary>
        /// Asked before a widget dragged from outside is added; null allows it.
        /// </summary>
        public Func<ItemData, bool> WidgetCanAdd { get; set; }

        /// <summary>
        /// Called with the widget and the cell before it is added; null or true adds it.
        /// </summary>
        public Func<ItemData, int, int, bool> OnWidgetAdd { get; set; }

        /// <summary>
        /// Builds the cells of a grid of the given size and places the widgets already listed.
        /// </summary>
        public void Build(int rows, int columns)
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            _placeholders = new ItemPlaceholder[rows, columns];

            for (int row = 0; row < rows; row++)
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int column = 0; column < columns; column++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var placeholder = new ItemPlaceholder(this, row, column);
                    SetRow(placeholder, row);
                    SetColumn(placeholder, column);
                    Children.Add(placeholder);
                    _placeholders[row, column] = placeholder;
                }
            }

            foreach (var widget in Widgets)
                Place(widget);
        }

        private bool IsInside(int row, int column) => row >= 0 && column >= 0 && row < RowsCount && column < ColumnsCount;

        private IEnumerable<ItemPlaceholder> Area(int row, int column, int width, int height)
        {
            for (int r = row; r < row + height; r++)
                for (int c = column; c < column + width; c++)
                    if (IsInside(r, c))
                        yield return _placeholders[r, c];
        }

        private ItemPlaceholder PlaceholderOf(ItemData widget) => _placeholders.Cast<ItemPlaceholder>().FirstOrDefault(x => x.WidgetData == widget);

        private void Place(ItemData widget)
        {
            if (IsInside(widget.Row, widget.Column))
                _placeholders[widget.Row, widget.Column].WidgetData = widget;
        }

        private void OnWidgetsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (ItemData widget in e.OldItems ?? new List<ItemData>())
            {
                var placeholder = PlaceholderOf(widget);
                if (placeholder != null)
                    placeholder.WidgetData = null;
            }

            foreach (ItemData widget in e.NewItems ?? new List<ItemData>())
                Place(widget);

            UpdateGraphicLinks();
        }

        /// <summary>
        /// True when the widget fits with its top-left corner on the cell, inside the grid, over
        /// cells that are free or its own.
        /// </summary>
        public bool IsAreaFree(int row, int column, ItemData widget)
        {
            if (!IsInside(row, column) || !IsInside(row + widget.Height - 1, column + widget.Width - 1))
                return false;

            return Area(row, column, widget.Width, widget.Height).All(x => !x.IsTaken || x.TakenBy == widget);
        }

        /// <summary>
        /// Marks the cells of the area as taken by the widget, or frees them with null.
        /// </summary>
        public void SetTakenArea(int row, int column, int width, int height, ItemData takenBy)
        {
            foreach (var placeholder in Area(row, column, width, height))
                placeholder.TakenBy = takenBy;
        }

        public void SetAreaBackground(int row, int column, int width, int height, bool isHighlighted)
        {
            foreach (var placeholder in Area(row, column, width, height))
                placeholder.Background = isHighlighted ? HighlightBrush : Brushes.Transparent;
        }

        /// <summary>
        /// Highlights the area a resize dropped on the cell would give the widget.
        /// </summary>
        public void SetResizeAreaBackground(WdgDragOperationType operationType, ItemData widget, int row, int column, bool isHighlighted)
        {
            GetResizedSize(operationType, widget, row - widget.Row + 1, column - widget.Column + 1, out int width, out int height);
            SetAreaBackground(widget.Row, widget.Column, width, height, isHighlighted);
        }

        public void MoveWidget(ItemData widget, int row, int column)
        {
            var placeholder = PlaceholderOf(widget);
            if (placeholder != null)
                placeholder.WidgetData = null;

            SetAreaBackground(row, column, widget.Width, widget.Height, false);
            widget.SetPosition(row, column);
            Place(widget);
        }

        /// <summary>
        /// Shrinks the widget to the cell under the pointer, the position being taken within the
        /// widget's own area.
        /// </summary>
        public void ShrinkWidget(WdgDragOperationType operationType, ItemData widget, Point position)
        {
            var placeholder = PlaceholderOf(widget);
            if (placeholder == null || placeholder.ActualWidth <= 0 || placeholder.ActualHeight <= 0)
                return;

            int rows = (int)Math.Ceiling(position.Y / (placeholder.ActualHeight / widget.Height));
            int columns = (int)Math.Ceiling(position.X / (placeholder.ActualWidth / widget.Width));
            Resize(operationType, widget, placeholder, rows, columns);
        }

        /// <summary>
        /// Enlarges the widget up to the cell, when the cells it would cover are free.
        /// </summary>
        public void EnlargeWidget(WdgDragOperationType operationType, ItemData widget, int row, int column)
        {
            var placeholder = PlaceholderOf(widget);
            if (placeholder == null)
                return;

            SetResizeAreaBackground(operationType, widget, row, column, false);
            GetResizedSize(operationType, widget, row - widget.Row + 1, column - widget.Column + 1, out int width, out int height);
            if (Area(widget.Row, widget.Column, width, height).All(x => !x.IsTaken || x.TakenBy == widget))
                Resize(operationType, widget, placeholder, row - widget.Row + 1, column - widget.Column + 1);
        }

        private static void GetResizedSize(WdgDragOperationType operationType, ItemData widget, int rows, int columns, out int width, out int height)
        {
            bool resizesWidth = operationType == WdgDragOperationType.ResizeWidth || operationType == WdgDragOperationType.ResizeBoth;
            bool resizesHeight = operationType == WdgDragOperationType.ResizeHeight || operationType == WdgDragOperationType.ResizeBoth;

            width = resizesWidth ? ERP.Domain.Components.Utility.ClampValue(columns, widget.MinWidth, widget.MaxWidth) : widget.Width;
            height = resizesHeight ? ERP.Domain.Components.Utility.ClampValue(rows, widget.MinHeight, widget.MaxHeight) : widget.Height;
        }

        private void Resize(WdgDragOperationType operationType, ItemData widget, ItemPlaceholder placeholder, int rows, int columns)
        {
            int oldWidth = widget.Width;
            int oldHeight = widget.Height;
            GetResizedSize(operationType, widget, rows, columns, out int width, out int height);

            widget.Width = width;
            widget.Height = height;
            placeholder.UpdateCellSpanAndTakenArea(oldWidth, oldHeight, widget.Width, widget.Height);
            widget.NotifyPropertyChanged(nameof(ItemData.Width));
            widget.NotifyPropertyChanged(nameof(ItemData.Height));
        }

        /// <summary>
        /// Redraws the links between widgets after a widget moved or changed size.
        /// </summary>
        public void UpdateGraphicLinks()
        {
            foreach (var link in Links)
                link.Draw(this);
        }
    }
}
