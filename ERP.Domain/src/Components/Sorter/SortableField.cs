using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Domain.Components.Sorter
{
    /// <summary>
    /// The sort state of a list column; the values are those the direction converter reads.
    /// </summary>
    public enum SortDirection
    {
        None = 0,
        Ascending = 1,
        Descending = 2,

        // The same directions under the other names the lists use.
        Unsorted = None,
        ASC = Ascending,
        Asc = Ascending,
        AscendingSort = Ascending,
        DESC = Descending,
        Desc = Descending
    }

    /// <summary>
    /// A column a list can be sorted by: the key selected from the entity, its current direction
    /// and its priority among the sorted columns (lower first).
    /// </summary>
    public class SortableField<Entity> : INotifyPropertyChanged
        where Entity : class
    {
        private SortDirection _direction;
        private int _priority;

        /// <summary>
        /// A column set up by an object initializer (Expression, Priority, Order or Direction).
        /// </summary>
        public SortableField()
        {
        }

        public SortableField(Expression<Func<Entity, object>> key, int direction = 0, int priority = 0)
        {
            Key = key;
            _direction = (SortDirection)direction;
            DefaultDirection = _direction;
            _priority = priority;
        }

        /// <summary>
        /// A column with its initial direction given as a direction.
        /// </summary>
        public SortableField(Expression<Func<Entity, object>> key, SortDirection direction, int priority = 0)
            : this(key, (int)direction, priority)
        {
        }

        /// <summary>
        /// The directions under the names some lists give them as this class's members.
        /// </summary>
        public static SortDirection None => SortDirection.None;
        public static SortDirection DefaultSortDirection => SortDirection.None;
        public static SortDirection Ascending => SortDirection.Ascending;
        public static SortDirection ASC => SortDirection.Ascending;

        /// <summary>
        /// The directions and the primary priority as nested members, as other lists name them.
        /// </summary>
        public static class OrderBy
        {
            public static SortDirection Ascending => SortDirection.Ascending;
            public static SortDirection Descending => SortDirection.Descending;
        }

        public static class Orders
        {
            public static SortDirection Ascending => SortDirection.Ascending;
            public static SortDirection Descending => SortDirection.Descending;
        }

        public static class SortOrders
        {
            public static SortDirection Ascending => SortDirection.Ascending;
            public static SortDirection Descending => SortDirection.Descending;
        }

        public static class SortBags
        {
            public static int PrimarySortBag => 0;
        }

        public Expression<Func<Entity, object>> Key { get; private set; }

        /// <summary>
        /// The key under the name the object initializers give it.
        /// </summary>
        public Expression<Func<Entity, object>> Expression
        {
            get => Key;
            set => Key = value;
        }

        /// <summary>
        /// A field whose key selects nothing (entity => null) is shown but not sortable.
        /// </summary>
        public bool IsSortable => Key != null && !(Key.Body is ConstantExpression constant && constant.Value == null);

        public SortDirection DefaultDirection { get; private set; }

        public SortDirection Direction
        {
            get => _direction;
            set
            {
                _direction = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The initial direction under the name the object initializers give it.
        /// </summary>
        public SortDirection Order
        {
            get => Direction;
            set => DefaultDirection = Direction = value;
        }

        public int Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// None, then ascending, then descending, then none again.
        /// </summary>
        public void ToggleDirection() => Direction = (SortDirection)(((int)Direction + 1) % 3);

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
