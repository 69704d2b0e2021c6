/*
 * Lays out the current user's widgets on a named widget grid and saves that layout. The
 * constructor loads the grid with its widget links. It then loads the user's saved placements for
 * that grid or, when there are none, creates new user rows from the non-deleted links. Each
 * placement becomes an ItemData and joins WidgetsInGrid only when both coordinates are
 * non-negative. Removing a widget only changes the in-memory collection. SaveGrid then deletes
 * stored rows that are no longer shown, writes positions and sizes back, adds new rows and saves.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ItemsGrid;
using ERP.Core.UserControls.Widgets;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class WidgetsGridViewModel : BaseGridViewModel<WidgetModel, Widget>
    {
        private DelegateCommand _widgetRemoveCommand;
        /// <summary>
        /// Set in the constructor; AvailableWidgets and SaveGrid both read it.
        /// </summary>
        private WidgetGrid _wgEntity;

        public DelegateCommand WidgetRemoveCommand
        {
            get
            {
                if (_widgetRemoveCommand == null)
                {
                    // Removal is always allowed.
                    _widgetRemoveCommand = new DelegateCommand(
                        param => _widgetRemoveAction(param),
                        param => _widgetCanRemove()
                    );
                }

                return _widgetRemoveCommand;
            }
        }

        public Dictionary<ItemData, string> AvailableWidgets
        {
            get
            {
                // Rebuilt on every read. Each entry wraps a new in-memory user row for the session
                // user, paired with its icon name.
                Dictionary<ItemData, string> _availableWidgets = new Dictionary<ItemData, string>();

                _wgEntity.WidgetWidgetGrids.Where(x => !x.IsDeleted).ToList().ForEach(widgetWidgetGrid =>
                {
                    UserWidgetWidgetGrid uWwg = new UserWidgetWidgetGrid();
                    uWwg.WidgetWidgetGrid = widgetWidgetGrid;
                    uWwg.UserId = SessionHandler.CurrentSession.UserId;
                    _availableWidgets.Add(_createItemData(uWwg), _itemDataIconKind(uWwg.WidgetWidgetGrid.Widget.Name));
                });

                return _availableWidgets;
            }
        }

        public WidgetsGridViewModel(string widgetGridName = "Dashboard")
        {
            {
                DbContext.ShouldSoftDelete = false;

                // First throws when no grid has this name. The include loads the links and their
                // widgets together with the grid.
                _wgEntity = DbContext.WidgetGrids.Include("WidgetWidgetGrids.Widget").First(x => x.Name == widgetGridName);
                WidgetGridModel = new WidgetGridModel(_wgEntity);
                WidgetsInGrid = new ObservableCollection<ItemData>();

                User user = SessionHandler.GetUser();
                // The query is deferred, so Any and the foreach below each run it against the
                // database.
                IEnumerable<UserWidgetWidgetGrid> userWwges = DbContext.UsersWidgetsWidgetGrids.Include("WidgetWidgetGrid.Widget").Where(x => x.UserId == user.Id && x.WidgetWidgetGrid.WidgetGrid.Id == _wgEntity.Id);
                if (userWwges.Any())
                {
                    Console.WriteLine($"Load user widgets (user id={user.Id} name='{user.Username}')");
                    foreach (UserWidgetWidgetGrid userWwge in userWwges)
                    {                    
                        _addWidgetInGrid(userWwge);
                    }
                }
                else
                {
                    Console.WriteLine($"Load default widgets");
                    // Default path: each non-deleted link gets a new user row that is not stored
                    // until SaveGrid adds it.
                    foreach (WidgetWidgetGrid widgetWidgetGrid in _wgEntity.WidgetWidgetGrids.Where(x => !x.IsDeleted))
                    {
                        UserWidgetWidgetGrid userWwge = new UserWidgetWidgetGrid();
                        userWwge.UserId = SessionHandler.CurrentSession.UserId;
                        userWwge.WidgetWidgetGrid = widgetWidgetGrid;

                        _addWidgetInGrid(userWwge);
                    }
                }
            }
        }

        private UserControl _createViewUserControl(ItemData itemData)
        {
            // The view is built with a null list view model, so the widget view model's source
            // list is null.
            return new UserWidgetWidgetGridView(null, itemData.ContentDataObject as UserWidgetWidgetGridModel);
        }

        private ItemData _createItemData(UserWidgetWidgetGrid userWwge, int wX = 0, int wY = 0)
        {
            WidgetWidgetGrid widgetWidgetGrid = userWwge.WidgetWidgetGrid;

            // A link's NewMin and NewMax values override the widget's own limits when set. The
            // optimal size uses the user's saved size only when it is greater than 0; for example,
            // UserWidth 0 with OptimalWidth 4 gives 4.
            int minWidth = (widgetWidgetGrid.NewMinWidth != null) ? widgetWidgetGrid.NewMinWidth.Value : widgetWidgetGrid.Widget.MinWidth;
            int minHeight = (widgetWidgetGrid.NewMinHeight != null) ? widgetWidgetGrid.NewMinHeight.Value : widgetWidgetGrid.Widget.MinHeight;

            int optWidth = (userWwge != null && userWwge.UserWidth > 0) ? userWwge.UserWidth : widgetWidgetGrid.OptimalWidth;
            int optHeight = (userWwge != null && userWwge.UserHeight > 0) ? userWwge.UserHeight : widgetWidgetGrid.OptimalHeight;
            int maxWidth = (widgetWidgetGrid.NewMaxWidth != null) ? widgetWidgetGrid.NewMaxWidth.Value : widgetWidgetGrid.Widget.MaxWidth;
            int maxHeight = (widgetWidgetGrid.NewMaxHeight != null) ? widgetWidgetGrid.NewMaxHeight.Value : widgetWidgetGrid.Widget.MaxHeight;
            
            ItemData itemData = new ItemData(widgetWidgetGrid.Id, widgetWidgetGrid.Widget.Name, widgetWidgetGrid.Widget.NameResourceKey,
                widgetWidgetGrid.Widget.Description, optWidth, optHeight, wX, wY);
            
            itemData.SetMinSize(minWidth, minHeight);            
            itemData.SetMaxSize(maxWidth, maxHeight);
            
            // The view is created later through this callback. ContentDataObject keeps the model
            // that SaveGrid reads back.
            itemData.CreateViewUserControl = _createViewUserControl;
            itemData.ContentDataObject = new UserWidgetWidgetGridModel(userWwge);

            return itemData;
        }

        private string _itemDataIconKind(string widgetName)
        {
            string iconKind = "";

            // Checks run in order, so a name containing both "Pie" and "Column" gets ChartPie. A
            // name matching none of the three gets an empty string.
            if (widgetName.Contains("Pie"))
            {
                iconKind = "ChartPie";
            }
            else if (widgetName.Contains("Column"))
            {
                iconKind = "ChartBar";
            }
            else if (widgetName.Contains("Board"))
            {
                iconKind = "FormatListNumbers";
            }

            return iconKind;
        }

        private void _addWidgetInGrid(UserWidgetWidgetGrid userWwge)
        {
            WidgetWidgetGrid widgetWg = userWwge.WidgetWidgetGrid;

            // The user's saved coordinates take precedence over the link's default position.
            int wX = userWwge != null && userWwge.NewWidgetX != null ? userWwge.NewWidgetX.Value : widgetWg.WidgetX;
            int wY = userWwge != null && userWwge.NewWidgetY != null ? userWwge.NewWidgetY.Value : widgetWg.WidgetY;

            // A negative coordinate leaves the widget off the grid; for example, wX = -1 skips it,
            // but AvailableWidgets is still notified.
            if (wX >= 0 && wY >= 0)
            {
                ItemData newItemData = _createItemData(userWwge, wX, wY);

                Console.WriteLine($"---- WidgetsGridViewModel ctor add wdg = '{newItemData.ToString()}', uwwgeId={(userWwge != null ? userWwge.Id.ToString() : "NULL")}");
                WidgetsInGrid.Add(newItemData);
            }

            NotifyPropertyChanged(nameof(AvailableWidgets));
        }

        private void _widgetRemoveAction(object param)
        {
            ItemData itemData = (ItemData)param;
            // Items not in the collection are ignored. Nothing reaches the database until
            // SaveGrid.
            if (WidgetsInGrid.Contains(itemData))
            {
                Console.WriteLine($" WidgetRemoveCommand: {itemData.ToString()}");
                WidgetsInGrid.Remove(itemData);
            }
        }

        private bool _widgetCanRemove()
        {
            return true;
        }

        public override void SaveGrid(object param)
        {
            User user = SessionHandler.GetUser();

            // Delete removed widgets
            List<UserWidgetWidgetGrid> userWwges =
                DbContext.UsersWidgetsWidgetGrids.Where(x => x.UserId == user.Id && x.WidgetWidgetGrid.WidgetGridId == _wgEntity.Id).ToList();

            foreach (UserWidgetWidgetGrid dbUwwg in userWwges)
            {
                // Any stored row whose Id matches no displayed item's entity is removed. The
                // projection over WidgetsInGrid is recomputed for each stored row.
                if (!WidgetsInGrid.Select(x => (x.ContentDataObject as UserWidgetWidgetGridModel).Entity.Id).Contains(dbUwwg.Id))
                {
                    DbContext.UsersWidgetsWidgetGrids.Remove(dbUwwg);
                }
            }

            // Add or update the actual ones
            foreach (ItemData itemData in WidgetsInGrid)
            {
                UserWidgetWidgetGrid userWwge = (itemData.ContentDataObject as UserWidgetWidgetGridModel).Entity;
                userWwge.WidgetWidgetGridId = itemData.Id; //So we can add entries with value=0 in "WidgetWidgetGrid.WidgetX"
                // Row is saved as NewWidgetX and Column as NewWidgetY, the same fields the
                // constructor reads back as coordinates.
                userWwge.NewWidgetX = itemData.Row;
                userWwge.NewWidgetY = itemData.Column;
                userWwge.UserWidth = itemData.Width;
                userWwge.UserHeight = itemData.Height;

                // Only rows flagged as new are added. The others came from DbContext queries, so
                // SaveChanges writes their updated fields.
                if (userWwge.IsNew)
                {
                    DbContext.UsersWidgetsWidgetGrids.Add(userWwge);
                }
            }

            DbContext.SaveChanges();

            Console.WriteLine($"----- SaveWidgetGridAction user={user.Username} (id={user.Id})");
            // Reached only after SaveChanges succeeds, so a failed save leaves the grid in edit
            // state.
            IsEditState = false;
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild or relabel the widgets here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
