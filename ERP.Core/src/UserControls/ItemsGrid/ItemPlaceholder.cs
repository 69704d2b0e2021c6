/*
 * A Border that fills one cell of an ItemsGrid and can host a widget whose data is an ItemData.
 * Setting WidgetData builds an ItemCell, spans the placeholder over the widget's cells and has the
 * grid mark those cells as taken, while null releases them. Mouse movement with the left button
 * pressed starts a drag that carries the widget data and a move or resize type under two string
 * keys. The drag and drop handlers of the target placeholder read those keys, highlight the area
 * and, on drop, ask the grid to move, add, shrink or enlarge the widget and redraw its links.
 */
#pragma warning disable IDE1006 // Estilos de Nomenclatura
using ERP.Core.Components;
using ERP.Domain.Components;
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.ItemsGrid
{
    public class ItemPlaceholder : Border
    {
        /// <summary>
        /// Owning grid, used for taken-area bookkeeping, highlights, callbacks and link redraws.
        /// </summary>
        private ItemsGrid wdgGrid;
        /// <summary>
        /// Set by SetEditState; decides whether dragging is allowed when the grid does not use cell
        /// edit mode.
        /// </summary>
        private bool canEdit;
        /// <summary>
        /// Null means no mode was set yet; most code reads it as false, but OnMouseMove only allows
        /// editing in cell edit mode when it is explicitly false.
        /// </summary>
        private bool? cellEditMode;
        private ItemData widgetData;
        /// <summary>
        /// Set when a drag starts from OnMouseMove and reset to null on mouse enter and leave.
        /// </summary>
        private WdgDragOperationType? currentDragOpType = null;

        /// <summary>
        /// Index of placeholder <b>row</b> in grid.
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// Index placeholder <b>column</b> in grid.
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// If this placeholder is occupied by a widget, it returns its data;
        /// </summary>
        public ItemData TakenBy { get; set; }

        /// <summary>
        /// If this placeholder is occupied by a widget, it returns true;
        /// </summary>
        public bool IsTaken { get { return TakenBy != null; } }

        /// <summary>
        /// Asks the grid whether the area starting at this placeholder is free for the given widget
        /// and inverts the answer, so true blocks a move or an add here.
        /// </summary>
        public bool WillOverlap(ItemData droppingWidgetData)
        {
            return !wdgGrid.IsAreaFree(Row, Column, droppingWidgetData);
        }

        public ItemPlaceholder(ItemsGrid wdgGrid, int row, int column)
        {
            this.wdgGrid = wdgGrid;
            Row = row;
            Column = column;
            // Transparent brushes, unlike null ones, take part in WPF hit testing, so an empty
            // placeholder still receives mouse and drag events.
            this.Child = new TextBlock { Text = string.Empty, Background = Brushes.Transparent };
            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Builds the view or edit control through the ItemData factory and makes it the only child
        /// of the container's WidgetContent grid; nothing happens when the container or data is
        /// null.
        /// </summary>
        private void InstantiateWidget(UserControl wdgContainer, ItemData itemData, bool isEditMode)
        {
            if (wdgContainer != null && itemData != null)
            {
                try
                {
                    string wdgName = itemData.ClassName;
                    UserControl userControl;
                    if (isEditMode)
                    {
                        userControl = itemData.CreateEditUserControl(itemData);
                    }
                    else
                    {
                        userControl = itemData.CreateViewUserControl(itemData);
                    }
                    Grid container = (Grid)wdgContainer.FindName("WidgetContent");
                    // Clears any earlier control first, so switching between view and edit leaves
                    // a single control in the cell.
                    container.Children.RemoveRange(0, container.Children.Count);
                    container.Children.Add(userControl);
                    
                }
                catch (Exception e)
                {
                    // Any failure, such as a missing factory or a missing WidgetContent element,
                    // is only written to the console and the container keeps its previous content.
                    Console.WriteLine(e.Message);
                    Console.WriteLine("Invalid widget class name: '{0}'", itemData.ClassName);
                }
            }
        }

        private UserControl InstantiateWidgetContainer(ItemData wdg, bool isEditMode)
        {
            // The cell shares the grid's DataContext, so bindings inside the widget resolve
            // against the grid's data.
            UserControl container = new ItemCell(this) { DataContext = wdgGrid.DataContext };
            this.InstantiateWidget(container, wdg, isEditMode);
            return container;
        }

        /// <summary>
        /// The first argument sets the column span and the second the row span, so callers pass
        /// width then height.
        /// </summary>
        private void UpdateCellSpan(int rowspan, int colspan)
        {
            Grid.SetColumnSpan(this, rowspan);
            Grid.SetRowSpan(this, colspan);
        }

        /// <summary>
        /// For a 2x2 widget resized to 3x1, the 2x2 area is freed first and then the 3x1 area is
        /// marked; in the other order the freeing would erase cells the new area shares with the
        /// old one.
        /// </summary>
        public void UpdateCellSpanAndTakenArea(int oldWidth, int oldHeight, int width, int height)
        {
            if (widgetData != null)
            {
                wdgGrid.SetTakenArea(Row, Column, oldWidth, oldHeight, null);
                wdgGrid.SetTakenArea(Row, Column, width, height, widgetData);
                this.UpdateCellSpan(width, height);
            }
        }

        /// <summary>
        /// Toggle the edit state of the widget.
        /// If true, the widget can be modified by the user.
        /// </summary>
        /// <param name="canEdit">If true, the widget can be modified by the user.</param>
        public void SetEditState(bool canEdit)
        {
            this.canEdit = canEdit;
            // Only an ItemCell child, which exists while a widget is placed, gets the new state;
            // an empty placeholder keeps just the field.
            if (this.Child is ItemCell)
            {
                ItemCell itemCell = (ItemCell)this.Child;
                itemCell.SetEditState(canEdit);
            }
        }
        public void SetCellEditMode(bool? cellEditMode) 
        {
            if (this.Child is ItemCell)
            {
                ItemCell itemCell = (ItemCell)this.Child;
                // Null and false both mean view mode here, so going from null to false rebuilds
                // nothing.
                bool newCellEditMode = cellEditMode.GetValueOrDefault();
                bool oldCellEditMode = this.cellEditMode.GetValueOrDefault();
                if (newCellEditMode != oldCellEditMode)
                {
                    this.InstantiateWidget(itemCell, widgetData, newCellEditMode);
                    if (newCellEditMode)
                    {
                        // In edit mode the cell spans the widget's maximum size, so the edit
                        // control gets more room than the current size gives it.
                        UpdateCellSpan(widgetData.MaxWidth, widgetData.MaxHeight);
                    }
                    else
                    {
                        UpdateCellSpan(widgetData.Width, widgetData.Height);
                    }
                }
                // The cell and the graphic links are updated on every call, even when the mode did
                // not change.
                itemCell.SetCellEditMode(cellEditMode);
                wdgGrid.UpdateGraphicLinks();
            }
            this.cellEditMode = cellEditMode;
        }

        /// <summary>
        /// The widget data of the widget placed on this placeholder.
        /// </summary>
        public ItemData WidgetData
        {
            get
            {
                return widgetData;
            }

            set
            {
                if (value != null)
                {
                    // The container is built in the current cell edit mode, with null treated as
                    // view mode.
                    this.Child = InstantiateWidgetContainer(value, cellEditMode.GetValueOrDefault());
                    UpdateCellSpan(value.Width, value.Height);
                    wdgGrid.SetTakenArea(Row, Column, value.Width, value.Height, value);
                    IsHitTestVisible = true;
                    // A Z-index of 1 draws the spanning widget above the empty placeholders it
                    // covers.
                    Panel.SetZIndex(this, 1);
                }
                else
                {
                    // The previous widget's size is read before the field is overwritten at the
                    // end, so the cells it held are released.
                    wdgGrid.SetTakenArea(Row, Column, widgetData.Width, widgetData.Height, null);
                    UpdateCellSpan(1, 1);
                    IsHitTestVisible = true;
                    Panel.SetZIndex(this, 0);
                    Child = null;
                }
                widgetData = value;
            }
        }

        #region Events

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Only drags that carry widget data under this key are handled; other drags just pass
            // through the base handler.
            if (e.Data.GetDataPresent("WidgetDragAndDropData"))
            {
                ItemData droppingWidgetData = (ItemData)e.Data.GetData("WidgetDragAndDropData");
                WdgDragOperationType wdgDragOperationType = (WdgDragOperationType)e.Data.GetData("WidgetDragAndDropType");
                if (wdgDragOperationType == WdgDragOperationType.Move || wdgDragOperationType == WdgDragOperationType.None)
                {
                    // A move or add is highlighted only where the widget fits without overlap.
                    if (!WillOverlap(droppingWidgetData))
                    {
                        wdgGrid.SetAreaBackground(Row, Column, droppingWidgetData.Width, droppingWidgetData.Height, true);
                    }
                }
                else if (wdgDragOperationType == WdgDragOperationType.ResizeWidth
                  || wdgDragOperationType == WdgDragOperationType.ResizeHeight
                  || wdgDragOperationType == WdgDragOperationType.ResizeBoth)
                {
                    wdgGrid.SetResizeAreaBackground(wdgDragOperationType, droppingWidgetData, Row, Column, true);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            if (e.Data.GetDataPresent("WidgetDragAndDropData"))
            {
                ItemData droppingWidgetData = (ItemData)e.Data.GetData("WidgetDragAndDropData");
                WdgDragOperationType wdgDragOperationType = (WdgDragOperationType)e.Data.GetData("WidgetDragAndDropType");
                if (wdgDragOperationType == WdgDragOperationType.Move || wdgDragOperationType == WdgDragOperationType.None)
                {
                    // The highlight is cleared without an overlap check, since clearing an area
                    // that was never highlighted has no visible effect.
                    wdgGrid.SetAreaBackground(Row, Column, droppingWidgetData.Width, droppingWidgetData.Height, false);
                }
                else if (wdgDragOperationType == WdgDragOperationType.ResizeWidth
                  || wdgDragOperationType == WdgDragOperationType.ResizeHeight
                  || wdgDragOperationType == WdgDragOperationType.ResizeBoth)
                {
                    wdgGrid.SetResizeAreaBackground(wdgDragOperationType, droppingWidgetData, Row, Column, false);
                }
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            if (e.Data.GetDataPresent("WidgetDragAndDropData"))
            {
                ItemData droppingWidgetData = (ItemData)e.Data.GetData("WidgetDragAndDropData");                
                WdgDragOperationType wdgDragOperationType = (WdgDragOperationType)e.Data.GetData("WidgetDragAndDropType");
                // The operation type and the OnWidgetDrop callback are set and raised before any
                // check, so they also see drops that are then rejected.
                wdgGrid.LastOperationType = wdgDragOperationType;
                wdgGrid.OnWidgetDrop?.Invoke(droppingWidgetData, wdgDragOperationType);
                if (wdgDragOperationType == WdgDragOperationType.Move)
                {
                    // A move is applied only onto an empty placeholder whose area is free;
                    // LastOperationType is reset for moves whatever the outcome.
                    if (this.widgetData == null && !this.WillOverlap(droppingWidgetData))
                    {
                        wdgGrid.MoveWidget(droppingWidgetData, Row, Column);
                        wdgGrid.UpdateGraphicLinks();
                    }
                    wdgGrid.LastOperationType = null;
                }
                else if (wdgDragOperationType == WdgDragOperationType.None)
                {
                    if (this.widgetData == null && !this.WillOverlap(droppingWidgetData))
                    {
                        // A null callback counts as approval; when WidgetCanAdd or OnWidgetAdd
                        // returns false, the highlight from OnDragEnter is cleared and nothing is
                        // added.
                        if (wdgGrid.WidgetCanAdd == null || wdgGrid.WidgetCanAdd(droppingWidgetData) == true)
                        {
                            if (wdgGrid.OnWidgetAdd == null || wdgGrid.OnWidgetAdd(droppingWidgetData, Row, Column) == true)
                            {
                                droppingWidgetData.SetPosition(Row, Column);
                                // Adding to the grid's Widgets collection happens only after the
                                // widget has been given this placeholder's position.
                                wdgGrid.Widgets.Add(droppingWidgetData);
                            }
                            else
                                wdgGrid.SetAreaBackground(Row, Column, droppingWidgetData.Width, droppingWidgetData.Height, false);
                        }
                        else
                            wdgGrid.SetAreaBackground(Row, Column, droppingWidgetData.Width, droppingWidgetData.Height, false);
                    }
                }
                else if (wdgDragOperationType == WdgDragOperationType.ResizeWidth
                    || wdgDragOperationType == WdgDragOperationType.ResizeHeight
                    || wdgDragOperationType == WdgDragOperationType.ResizeBoth)
                {
                    // ItemData does not overload ==, so this compares references: dropping on a
                    // cell of the widget itself means shrinking, using the drop point inside this
                    // cell; any other cell means enlarging toward this row and column.
                    bool isTakenByDroppingWidget = IsTaken && TakenBy == droppingWidgetData;

                    if (isTakenByDroppingWidget)
                    {
                        wdgGrid.ShrinkWidget(wdgDragOperationType, droppingWidgetData, e.GetPosition(this));
                    }
                    else
                    {
                        wdgGrid.EnlargeWidget(wdgDragOperationType, droppingWidgetData, Row, Column);
                    }
                    wdgGrid.UpdateGraphicLinks();
                }
            }
            // Marked handled in every case, so the drop does not bubble to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Uses the mouse position to calculate how much is the mouse pointing, 
        /// towards a widget resize action.
        /// </summary>
        /// <param name="relMouseX">Ralative horizontal mouse position, where 0 = left and 1 = right.</param>
        /// <param name="relMouseY">Ralative vertical mouse position, where 0 = top and 1 = bottom.</param>
        /// <param name="mouseCursor">The cursor to display.</param>
        /// <returns><see cref="WdgDragOperationType"/></returns>
        private WdgDragOperationType GetDragOperationType(double relMouseX, double relMouseY, out Cursor mouseCursor)
        {
            // Positions are fractions of the placeholder size; for x=0.95 and y=0.5 only x is
            // above 0.9, so the result is ResizeWidth, while x=0.95 and y=0.95 give ResizeBoth and
            // exactly 0.9 still counts as a move.
            double resizeMargin = 0.9;
            if (relMouseX > resizeMargin)
            {
                if (relMouseY > resizeMargin)
                {
                    mouseCursor = Cursors.SizeNWSE; // Resize both
                    return WdgDragOperationType.ResizeBoth;
                }
                mouseCursor = Cursors.SizeWE; // Resize width
                return WdgDragOperationType.ResizeWidth;
            }
            else
            {
                if (relMouseY > resizeMargin)
                {
                    mouseCursor = Cursors.SizeNS; // Resize height
                    return WdgDragOperationType.ResizeHeight;
                }
            }
            mouseCursor = Cursors.SizeAll; // Move
            return WdgDragOperationType.Move;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            currentDragOpType = null;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Clears the global cursor override set in OnMouseMove, which would otherwise stay
            // over the whole application.
            Mouse.OverrideCursor = null;
            currentDragOpType = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Without cell edit mode the grid-wide edit state applies; with it, editing needs cell
            // edit mode explicitly set to false, so null blocks dragging.
            bool canEdit = (!wdgGrid.UseCellEditMode && this.canEdit) || (wdgGrid.UseCellEditMode && cellEditMode.HasValue && !cellEditMode.Value);
            if (canEdit)
            {
                Point mousePosition = e.GetPosition(this);
                // The relative position decides whether the drag moves or resizes, so the cursor
                // shown matches the operation that would start.
                WdgDragOperationType dragOperationType = GetDragOperationType(mousePosition.X / ActualWidth, mousePosition.Y / ActualHeight, out Cursor mouseCursor);

                if (widgetData != null)
                {
                    Mouse.OverrideCursor = mouseCursor;
                }
                // OnMouseMove called before OnDragOver so we can't trust the DragEventArgs for current drag 
                // operation because, at this point, it's the simple mouse move operation.
                if (e.LeftButton == MouseButtonState.Pressed && widgetData != null)
                {
                    // Define the real current drag operation type.
                    currentDragOpType = dragOperationType;
                    Console.WriteLine("WdgPlaceHolder OnMouseMove pressed '{0}' currentDragOpType={1}", widgetData.ToString(), currentDragOpType.Value);
                    DataObject data = new DataObject();
                    data.SetData("WidgetDragAndDropData", widgetData);
                    data.SetData("WidgetDragAndDropType", dragOperationType);
                    // DoDragDrop blocks until the drop finishes, and the two keys set above are
                    // the ones the drag handlers of the target placeholder read.
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }
        #endregion
    }
}
