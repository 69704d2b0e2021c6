/*
 * Holds a header record with fecha, nombre, proveedorID, nullable date bounds, calculation
 * settings such as diaspronostico, calcmin and calcmax, a byte array (diseñogrid) and its
 * pediprovdet detail rows. Scalar setters store the value and then call OnPropertyChanged. The
 * empresa and tercero getters call LazyLoader.Load only after ShoudLoadNavigationProperty compares
 * the cached key with a foreign key. The detail collection starts as an empty HashSet and is read
 * through Load, with the property name, on every access.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class pediprov : BindableBase
    {
        #region Fields

        private int _id;
        private DateTime _fecha;
        private string _nombre;
        private bool _primeravez;
        private string _proveedorID;
        private Nullable<DateTime> _permuestradesde;
        private Nullable<DateTime> _permuestrahasta;
        private Nullable<DateTime> _fsaldocanthasta;
        private string _metodosuge;
        private int _diaspronostico;
        private bool _restarsaldoalsugerido;
        private int _calcmin;
        private int _calcmax;
        private byte[] _diseñogrid;
        private int _empresaID;
        private string _tipo;
        private string _datosextra;

        private ICollection<pediprovdet> _pediprovdets;
        private empresa _empresa;
        private tercero _tercero;

        #endregion

        #region Constructors

        public pediprov()
        {
            // This assignment goes through the property setter, so _pediprovdets holds an empty
            // set from construction. It runs before the lazyLoader constructor body stores the
            // delegate.
            pediprovdets = new HashSet<pediprovdet>();
        }

        public pediprov(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region LazyLoader

        /// <summary>
        /// Private, so only the second constructor assigns it. The Load extension methods are
        /// called on it as their receiver.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Properties

        public int id
        {
            get { return _id; }
            set
            {
                // Like every scalar setter here, this one does not compare the old and new values.
                // Assigning the same id again still calls OnPropertyChanged.
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }

        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged(nameof(fecha));
            }
        }

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }

        public bool primeravez
        {
            get { return _primeravez; }
            set
            {
                _primeravez = value;
                OnPropertyChanged(nameof(primeravez));
            }
        }

        public string proveedorID
        {
            get { return _proveedorID; }
            set
            {
                _proveedorID = value;
                OnPropertyChanged(nameof(proveedorID));
            }
        }

        /// <summary>
        /// Both ends of this window are nullable. Nothing in this class checks that permuestradesde
        /// comes before permuestrahasta.
        /// </summary>
        public Nullable<DateTime> permuestradesde
        {
            get { return _permuestradesde; }
            set
            {
                _permuestradesde = value;
                OnPropertyChanged(nameof(permuestradesde));
            }
        }

        public Nullable<DateTime> permuestrahasta
        {
            get { return _permuestrahasta; }
            set
            {
                _permuestrahasta = value;
                OnPropertyChanged(nameof(permuestrahasta));
            }
        }

        public Nullable<DateTime> fsaldocanthasta
        {
            get { return _fsaldocanthasta; }
            set
            {
                _fsaldocanthasta = value;
                OnPropertyChanged(nameof(fsaldocanthasta));
            }
        }

        public string metodosuge
        {
            get { return _metodosuge; }
            set
            {
                _metodosuge = value;
                OnPropertyChanged(nameof(metodosuge));
            }
        }

        public int diaspronostico
        {
            get { return _diaspronostico; }
            set
            {
                _diaspronostico = value;
                OnPropertyChanged(nameof(diaspronostico));
            }
        }

        public bool restarsaldoalsugerido
        {
            get { return _restarsaldoalsugerido; }
            set
            {
                _restarsaldoalsugerido = value;
                OnPropertyChanged(nameof(restarsaldoalsugerido));
            }
        }

        /// <summary>
        /// calcmin and calcmax are independent ints, and no setter enforces calcmin &lt;= calcmax.
        /// </summary>
        public int calcmin
        {
            get { return _calcmin; }
            set
            {
                _calcmin = value;
                OnPropertyChanged(nameof(calcmin));
            }
        }

        public int calcmax
        {
            get { return _calcmax; }
            set
            {
                _calcmax = value;
                OnPropertyChanged(nameof(calcmax));
            }
        }

        public byte[] diseñogrid
        {
            get { return _diseñogrid; }
            set
            {
                // The setter stores the array reference it is given. Later changes to that array's
                // contents show through diseñogrid without another OnPropertyChanged call.
                _diseñogrid = value;
                OnPropertyChanged(nameof(diseñogrid));
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged(nameof(tipo));
            }
        }

        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;
                OnPropertyChanged(nameof(datosextra));
            }
        }

        #endregion

        #region Navigation Properties

        public virtual ICollection<pediprovdet> pediprovdets
        {
            get
            {
                // There is no key check here. Every read passes the field by ref, together with
                // the property name, to Load, which decides what comes back. The constructor's
                // empty set is the first value Load receives.
                return LazyLoader.Load(this, ref _pediprovdets, nameof(pediprovdets));
            }
            set
            {
                _pediprovdets = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Setting a navigation object only replaces the field. It neither calls
                // OnPropertyChanged nor changes empresaID.
                _empresa = value;
            }
        }
        public virtual tercero tercero
        {
            get
            {
                // proveedorID is the foreign key compared with the cached tercero's id.
                if (!ShoudLoadNavigationProperty(_tercero?.id, proveedorID)) return _tercero;

                return LazyLoader.Load(this, ref _tercero);
            }
            set
            {
                _tercero = value;
            }
        }

        #endregion
    }
}
