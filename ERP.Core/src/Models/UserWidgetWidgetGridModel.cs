/*
 * Wraps one stored user widget placement for a widget grid. It gives the grid the widget template
 * type to build, a display order, a visibility flag and a day-range filter. FilterItemId defaults
 * to the configured "last 7 days" item and writes every change straight to the database through
 * its own short-lived context. After that write it raises change notifications, so bound views
 * re-read NumberOfResults, which turns the filter item into a day count. GetEntity and GetEntities
 * each open their own context and return detached rows.
 */
using ERP.Core.UserControls.ItemsGrid;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class UserWidgetWidgetGridModel : BaseModel<UserWidgetWidgetGrid, IGenericTable<ITableField>>, IItemDataWithSequence
    {
        public string TemplateFullName
        {
            get
            {
                // Loads the linked widget-grid row through the shared App.DatabaseContext when
                // only the foreign key is set; First throws if no row with that Id exists.
                if (Entity.WidgetWidgetGrid == null
                    && Entity.WidgetWidgetGridId != 0)
                {
                    Entity.WidgetWidgetGrid = App.DatabaseContext.WidgetsWidgetGrids.First(x => x.Id == Entity.WidgetWidgetGridId);
                }

                // The same lazy load one level deeper fetches the Widget, whose Name the template
                // name needs.
                if (Entity.WidgetWidgetGrid.Widget == null
                    && Entity.WidgetWidgetGrid.WidgetId != 0)
                {
                    Entity.WidgetWidgetGrid.Widget = App.DatabaseContext.Widgets.First(x => x.Id == Entity.WidgetWidgetGrid.WidgetId);
                }

                // For example, a widget named "Sales" gives
                // "ERP.Core.UserControls.Widgets.Templates.SalesWidget".
                return $"ERP.Core.UserControls.Widgets.Templates.{Entity.WidgetWidgetGrid.Widget.Name}Widget";
            }
        }
        /// <summary>
        /// Display order used by the items grid; this class does not persist it.
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// Maps the selected filter item to a number of days by comparing it with three ids read
        /// from AppSettings. Reading FilterItemId here can itself apply and save the default. Any
        /// id that matches none of the three gives 0.
        /// </summary>
        public int NumberOfResults
        {
            get
            {
                if (FilterItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.LastDays:Last7Days"))
                {
                    return 7;
                }
                else if (FilterItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.LastDays:Last30Days"))
                {
                    return 30;
                }
                else if (FilterItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.LastDays:CurrentMonth"))
                {
                    // Days elapsed in the current month including today, so on the 12th this
                    // returns 12.
                    return DateTime.Now.Day;
                }

                return 0;
            }
        }

        /// <summary>
        /// Starts visible; the setter notifies so bound views can hide the widget.
        /// </summary>
        private bool _shouldShowWidget = true;
        public bool ShouldShowWidget
        {
            get => _shouldShowWidget;
            set
            {
                _shouldShowWidget = value;
                NotifyPropertyChanged();
            }
        }

        public int? FilterItemId
        {
            get
            {
                // A missing filter gets the "last 7 days" default. A new entity has no stored row
                // yet, so the value goes only onto the entity. An existing one goes through the
                // setter, which saves it and notifies.
                if (Entity.FilterItemId == null)
                {
                    if (Entity.IsNew)
                    {
                        Entity.FilterItemId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.LastDays:Last7Days");
                    }
                    else
                    {
                        FilterItemId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.LastDays:Last7Days");
                    }
                }

                return Entity.FilterItemId;
            }
            set
            {
                // Sets the in-memory value first, so the write below and the notifications see it.
                Entity.FilterItemId = value;

                // Uses a separate context and copies only FilterItemId, so no other pending edit
                // to this entity is saved with it; First throws if no stored row has this Id.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var entity = dbContext.UsersWidgetsWidgetGrids.Where(x => x.Id == Entity.Id).First();
                    entity.FilterItemId = Entity.FilterItemId;
                    dbContext.SaveChanges();
                }

                // NumberOfResults is derived from the filter, so it is announced as changed along
                // with it.
                NotifyPropertyChanged(nameof(NumberOfResults));
                NotifyPropertyChanged(nameof(FilterItemId));
            }
        }

        public UserWidgetWidgetGridModel()
        {

        }

        /// <summary>
        /// A null entity is replaced by a new empty one, so Entity is not null after this
        /// constructor.
        /// </summary>
        public UserWidgetWidgetGridModel(UserWidgetWidgetGrid entity = null)
            : base(entity ?? new UserWidgetWidgetGrid())
        {
        }

        /// <summary>
        /// Adds each include path in turn and returns the matching row untracked, or null when none
        /// matches.
        /// </summary>
        public override UserWidgetWidgetGrid GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<UserWidgetWidgetGrid> query = dbContext.UsersWidgetsWidgetGrids;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<UserWidgetWidgetGrid> GetEntities(Expression<Func<UserWidgetWidgetGrid, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<UserWidgetWidgetGrid> query = dbContext.UsersWidgetsWidgetGrids;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query would
                // run only after the context is disposed.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
