/*
 * Holds one row recording a tablename, an eventdatetime and a row key spread over three nullable
 * slots, idint, idbigint and idstr. Each property writes its private field and raises
 * OnPropertyChanged with its own name; there are no navigation properties, so the loader delegate
 * set by the second constructor is never read here.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;

#region Implementation

    /// <summary>
    /// Una entidad POCO para __trackentitiesdeleted usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class __trackentitiesdeleted : BindableBase
    {
        #region Fields

        private int _id;
        private string _tablename;
        /// <summary>
        /// eventdatetime is non-nullable and gets no DateTimeKind handling here, so any time zone
        /// convention is the writer's to keep.
        /// </summary>
        private DateTime _eventdatetime;
        /// <summary>
        /// The three key slots differ in type, and nothing in this class requires exactly one to be
        /// set, so a reader must check each slot for null.
        /// </summary>
        private int? _idint;
        private long? _idbigint;
        private string _idstr;

        #endregion

        #region Constructors

        public __trackentitiesdeleted()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public __trackentitiesdeleted(
            Action<object, string> lazyLoader)
            : this()
        {
            // Runs after this(); with the parameterless constructor LazyLoader stays null.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Property change notification + Change tracking

        public int id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                OnPropertyChanged("id");
}
        }

        public string tablename
        {
            get
            {
                return _tablename;
            }

            set
            {
                _tablename = value;
                OnPropertyChanged("tablename");
}
        }

        public DateTime eventdatetime
        {
            get
            {
                return _eventdatetime;
            }

            set
            {
                _eventdatetime = value;
                OnPropertyChanged("eventdatetime");
}
        }

        public int? idint
        {
            get
            {
                return _idint;
            }

            set
            {
                // Assigning null is allowed and still raises the notification, as with idbigint
                // and idstr.
                _idint = value;
                OnPropertyChanged("idint");
}
        }

        public long? idbigint
        {
            get
            {
                return _idbigint;
            }

            set
            {
                _idbigint = value;
                OnPropertyChanged("idbigint");
}
        }

        public string idstr
        {
            get
            {
                return _idstr;
            }

            set
            {
                // No check on length or content; an empty string is stored and notified like any
                // other.
                _idstr = value;
                OnPropertyChanged("idstr");
}
        }

        #endregion
}

#endregion
}
