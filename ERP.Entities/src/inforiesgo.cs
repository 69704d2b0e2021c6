/*
 * Represents an inforiesgo header with audit-style string and date fields, a binary informe
 * payload, a lazily loaded set of inforiesgodet rows and a lazily resolved empresa. Scalar setters
 * store the value and raise OnPropertyChanged each time. Navigation getters hand the backing field
 * by ref and the LazyLoader delegate to PocoLoadingExtensions.Load. For empresa, that happens only
 * after ShoudLoadNavigationProperty agrees.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class inforiesgo : BindableBase
    {
        private int _id;
        /// <summary>
        /// fecha is a non-nullable DateTime, so it holds DateTime.MinValue until assigned, while
        /// the log dates below are nullable.
        /// </summary>
        private DateTime _fecha;
        private string _nombre;
        private string _logusucreo;
        private string _logusumodi;
        private DateTime? _logfecreo;
        private DateTime? _logfemodi;
        private string _logpc;
        private string _logpcmodi;
        /// <summary>
        /// protegido is bool?, so it has three states: null, true and false.
        /// </summary>
        private bool? _protegido;
        private int _empresaID;
        /// <summary>
        /// The setter keeps the array reference it is given. Changing bytes inside the array raises
        /// no notification; only assigning a new array does.
        /// </summary>
        private byte[] _informe;
        private ICollection<inforiesgodet> _inforiesgodets;
        private empresa _empresa;

        /// <summary>
        /// Calls this() first so inforiesgodets is an empty set before LazyLoader is stored.
        /// </summary>
        public inforiesgo(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public string logusucreo
        {
            get { return _logusucreo; }
            set
            {
                _logusucreo = value;
                OnPropertyChanged("logusucreo");
            }
        }

        public string logusumodi
        {
            get { return _logusumodi; }
            set
            {
                _logusumodi = value;
                OnPropertyChanged("logusumodi");
            }
        }

        public DateTime? logfecreo
        {
            get { return _logfecreo; }
            set
            {
                _logfecreo = value;
                OnPropertyChanged("logfecreo");
            }
        }

        public DateTime? logfemodi
        {
            get { return _logfemodi; }
            set
            {
                _logfemodi = value;
                OnPropertyChanged("logfemodi");
            }
        }

        public string logpc
        {
            get { return _logpc; }
            set
            {
                _logpc = value;
                OnPropertyChanged("logpc");
            }
        }

        public string logpcmodi
        {
            get { return _logpcmodi; }
            set
            {
                _logpcmodi = value;
                OnPropertyChanged("logpcmodi");
            }
        }

        public bool? protegido
        {
            get { return _protegido; }
            set
            {
                _protegido = value;
                OnPropertyChanged("protegido");
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public byte[] informe
        {
            get { return _informe; }
            set
            {
                _informe = value;
                OnPropertyChanged("informe");
            }
        }

    
        /// <summary>
        /// Always delegates to Load, with no key check. The setter replaces the set without
        /// notification.
        /// </summary>
        public virtual ICollection<inforiesgodet> inforiesgodets
        {
            get { return PocoLoadingExtensions.Load(LazyLoader, this, ref _inforiesgodets, "inforiesgodets"); }
            set { _inforiesgodets = value; }
        }
    
        public virtual empresa empresa
        {
            get
            {
                // empresaID is a non-nullable int, so the key is 0 rather than null when unset.
                // The cached id is null until empresa is assigned or loaded.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        public inforiesgo()
        {

            // Set through the property setter, so no change event fires during construction.
            this.inforiesgodets = new HashSet<inforiesgodet>();
        }

    }
}
