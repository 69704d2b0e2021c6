/*
 * Holds one row linking a logtransac record to an empresa, with a table name, an item number, an
 * optional error number and a description. Each scalar setter stores the value and then calls
 * OnPropertyChanged with that property's name. The two reference properties get their object
 * through the LazyLoader delegate given at construction. On each read they first ask
 * ShoudLoadNavigationProperty whether the cached object is enough.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class logtransacits : BindableBase
    {
        #region Primitive Properties

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                // The name is passed as a literal string, so renaming the property also means
                // changing this text, or the notification will carry the old name.
                OnPropertyChanged("id");
            }
        }
        private int _id;

        /// <summary>
        /// A long, unlike the int keys elsewhere in this class; the logtransac getter passes it
        /// together with the cached logtransac's id.
        /// </summary>
        public long logtransacID
        {
            get { return _logtransacID; }
            set
            {
                _logtransacID = value;
                OnPropertyChanged("logtransacID");
            }
        }
        private long _logtransacID;

        public string tablait
        {
            get { return _tablait; }
            set
            {
                _tablait = value;
                OnPropertyChanged("tablait");
            }
        }
        private string _tablait;

        public int itID
        {
            get { return _itID; }
            set
            {
                _itID = value;
                OnPropertyChanged("itID");
            }
        }
        private int _itID;

        /// <summary>
        /// Nullable, so a row can exist without an error number; the int fields beside it default
        /// to 0 instead.
        /// </summary>
        public Nullable<int> numerror
        {
            get { return _numerror; }
            set
            {
                _numerror = value;
                OnPropertyChanged("numerror");
            }
        }
        private Nullable<int> _numerror;

        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        private string _descripcion;

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        #endregion

        #region Navigation Properties

        public virtual empresa empresa
        {
            get
            {
                // The ?. operator yields null when nothing is cached yet, so the check then gets
                // null and empresaID; when it returns false, the cached field is returned as it
                // is, and that may be null.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                else
                    return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Assigns only the field: empresaID is left unchanged and no change notification
                // is raised, so the reference and the key can disagree until one is set to match.
                _empresa = value;
            }
        }
        private empresa _empresa;
        
        public virtual logtransac logtransac
        {
            get
            {
                // Same pattern as empresa, but it compares the cached logtransac's id with the
                // long logtransacID.
                if (!ShoudLoadNavigationProperty(_logtransac?.id, logtransacID))
                    return _logtransac;
                else
                    return LazyLoader.Load(this, ref _logtransac);
            }
            set
            {
                _logtransac = value;
            }
        }
        private logtransac _logtransac;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves LazyLoader null. Because Load is reached as an extension method, a null delegate
        /// is handed on to it rather than failing at the call site.
        /// </summary>
        public logtransacits() { }

        /// <summary>
        /// Runs the parameterless constructor first and then stores the delegate that both
        /// navigation getters pass to Load.
        /// </summary>
        public logtransacits(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
