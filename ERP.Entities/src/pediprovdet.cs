/*
 * Holds one detail row of a pediprov, linked by pediprovID. A row has an articuloID with
 * presentacion and factorpres, decimal amounts such as cantidadpres, cantidadpressugerida, minimo,
 * maximo and saldocant, the costs vrcostounit and vrcostoflete, bodegaID, proveedorID and flags.
 * Every scalar setter stores the value and then calls OnPropertyChanged with its own name. The
 * four references (articulo, empresa, pediprov, tariva) are each read through
 * ShoudLoadNavigationProperty, which compares the cached object's key with a foreign-key property,
 * and then through LazyLoader.Load when that returns true. The class has no collections, so its
 * constructor body is empty.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class pediprovdet : BindableBase
    {
        #region Fields

        private int _id;
        private int _pediprovID;
        private string _articuloID;
        private string _presentacion;
        /// <summary>
        /// factorpres is an int, while the amounts beside it are decimal. This class computes no
        /// relation between factorpres and cantidadpres.
        /// </summary>
        private int _factorpres;
        /// <summary>
        /// All quantity and cost fields are decimal, so fractional amounts keep exact base-10
        /// values. Each stays 0 until it is set.
        /// </summary>
        private decimal _cantidadpres;
        private decimal _cantidadpressugerida;
        private decimal _minimo;
        private decimal _maximo;
        private decimal _cantpromvta;
        private decimal _cantventaneta;
        private decimal _saldocant;
        private int _empresaID;
        private decimal _vrcostounit;
        private string _bodegaID;
        /// <summary>
        /// presentaembalajeID and presentacionID are nullable ints, so null means no id is set.
        /// Neither has a navigation property here.
        /// </summary>
        private Nullable<int> _presentaembalajeID;
        private decimal _saldocantembalaje;
        private string _proveedorID;
        private string _datosextra;
        private bool _despachodirecto;
        private Nullable<int> _presentacionID;
        private decimal _vrcostoflete;
        private string _tarivafleteID;

        private articulo _articulo;
        private empresa _empresa;
        private pediprov _pediprov;
        private tariva _tariva;

        #endregion

        #region Constructors

        public pediprovdet()
        {
        }

        /// <summary>
        /// The delegate passed here is kept for every later navigation read. The chained this()
        /// call has nothing to initialise.
        /// </summary>
        public pediprovdet(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region LazyLoader

        /// <summary>
        /// Private with a private setter, so only the lazyLoader constructor ever assigns it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// id and pediprovID are plain ints that default to 0. The pediprov getter compares
        /// pediprovID with the cached header's id.
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }

        public int pediprovID
        {
            get { return _pediprovID; }
            set
            {
                _pediprovID = value;
                OnPropertyChanged(nameof(pediprovID));
            }
        }

        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            }
        }

        public string presentacion
        {
            get { return _presentacion; }
            set
            {
                _presentacion = value;
                OnPropertyChanged(nameof(presentacion));
            }
        }

        public int factorpres
        {
            get { return _factorpres; }
            set
            {
                _factorpres = value;
                OnPropertyChanged(nameof(factorpres));
            }
        }

        public decimal cantidadpres
        {
            get { return _cantidadpres; }
            set
            {
                _cantidadpres = value;
                OnPropertyChanged(nameof(cantidadpres));
            }
        }

        public decimal cantidadpressugerida
        {
            get { return _cantidadpressugerida; }
            set
            {
                _cantidadpressugerida = value;
                OnPropertyChanged(nameof(cantidadpressugerida));
            }
        }

        public decimal minimo
        {
            get { return _minimo; }
            set
            {
                _minimo = value;
                OnPropertyChanged(nameof(minimo));
            }
        }

        public decimal maximo
        {
            get { return _maximo; }
            set
            {
                _maximo = value;
                OnPropertyChanged(nameof(maximo));
            }
        }

        public decimal cantpromvta
        {
            get { return _cantpromvta; }
            set
            {
                _cantpromvta = value;
                OnPropertyChanged(nameof(cantpromvta));
            }
        }

        public decimal cantventaneta
        {
            get { return _cantventaneta; }
            set
            {
                _cantventaneta = value;
                OnPropertyChanged(nameof(cantventaneta));
            }
        }

        public decimal saldocant
        {
            get { return _saldocant; }
            set
            {
                _saldocant = value;
                OnPropertyChanged(nameof(saldocant));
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

        /// <summary>
        /// The value is stored as given. No total with cantidadpres or vrcostoflete is computed in
        /// this class.
        /// </summary>
        public decimal vrcostounit
        {
            get { return _vrcostounit; }
            set
            {
                _vrcostounit = value;
                OnPropertyChanged(nameof(vrcostounit));
            }
        }

        public string bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged(nameof(bodegaID));
            }
        }

        public Nullable<int> presentaembalajeID
        {
            get { return _presentaembalajeID; }
            set
            {
                _presentaembalajeID = value;
                OnPropertyChanged(nameof(presentaembalajeID));
            }
        }

        public decimal saldocantembalaje
        {
            get { return _saldocantembalaje; }
            set
            {
                _saldocantembalaje = value;
                OnPropertyChanged(nameof(saldocantembalaje));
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

        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;
                OnPropertyChanged(nameof(datosextra));
            }
        }

        public bool despachodirecto
        {
            get { return _despachodirecto; }
            set
            {
                _despachodirecto = value;
                OnPropertyChanged(nameof(despachodirecto));
            }
        }

        public Nullable<int> presentacionID
        {
            get { return _presentacionID; }
            set
            {
                _presentacionID = value;
                OnPropertyChanged(nameof(presentacionID));
            }
        }

        public decimal vrcostoflete
        {
            get { return _vrcostoflete; }
            set
            {
                _vrcostoflete = value;
                OnPropertyChanged(nameof(vrcostoflete));
            }
        }

        /// <summary>
        /// Besides holding its own value, tarivafleteID feeds the tariva getter's key check.
        /// Changing it calls OnPropertyChanged for tarivafleteID only, not for tariva.
        /// </summary>
        public string tarivafleteID
        {
            get { return _tarivafleteID; }
            set
            {
                _tarivafleteID = value;
                OnPropertyChanged(nameof(tarivafleteID));
            }
        }

        #endregion

        #region Navigation Properties

        public virtual articulo articulo
        {
            get
            {
                // articulo is matched by codigo against articuloID. When _articulo is null, the
                // check receives null as the cached key.
                if (!ShoudLoadNavigationProperty(_articulo?.codigo, articuloID)) return _articulo;

                return LazyLoader.Load(this, ref _articulo);
            }
            set
            {
                // Assigning here leaves articuloID unchanged and calls no OnPropertyChanged.
                _articulo = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                // empresa follows the same pattern: the cached id (or null) and empresaID go to
                // ShoudLoadNavigationProperty. A false result returns the field untouched.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual pediprov pediprov
        {
            get
            {
                // The parent header is matched by its int id against pediprovID. Passing _pediprov
                // by ref lets Load store the returned object in the field.
                if (!ShoudLoadNavigationProperty(_pediprov?.id, pediprovID)) return _pediprov;

                return LazyLoader.Load(this, ref _pediprov);
            }
            set
            {
                _pediprov = value;
            }
        }
        public virtual tariva tariva
        {
            get
            {
                // The cached tariva's codigo is compared with tarivafleteID.
                if (!ShoudLoadNavigationProperty(_tariva?.codigo, tarivafleteID)) return _tariva;

                return LazyLoader.Load(this, ref _tariva);
            }
            set
            {
                _tariva = value;
            }
        }

        #endregion
    }
}
