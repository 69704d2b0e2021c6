/*
 * Stores a header record that owns a set of invenfisdet lines and refers to a bodega, an empresa
 * and an optional grupoinvenfis. Each scalar setter stores its backing field and then raises
 * OnPropertyChanged with the property's name. Both constructors start invenfisdets as an empty
 * HashSet, and only the second one sets the loader. Each navigation getter either returns its
 * cached object or hands off to LazyLoader.Load.
 */
namespace ERP.Entities
{
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    using Fennetix.Common.Core;
    using System.ComponentModel.DataAnnotations;
    
    
    public  class invenfis : BindableBase
    {
        private int _id;
        private System.DateTime _fecha;
        private string _nombre;
        private bool _ajustado;
        private string _logusucreo;
        private string _logusumodi;
        private Nullable<System.DateTime> _logfecreo;
        private Nullable<System.DateTime> _logfemodi;
        private string _logpc;
        private string _logpcmodi;
        private Nullable<int> _grupoinvenfisID;
        private bool _protejido;
        private int _empresaID;
        private string _bodegaID;
        private string _estado;
    
        public invenfis()
        {
            // This goes through the setter, which only stores the field, so the collection is
            // non-null before any loader is involved.
            this.invenfisdets = new HashSet<invenfisdet>();
        }

        /// <summary>
        /// This constructor chains to the parameterless one so the empty detail set exists first,
        /// then keeps the delegate that every navigation getter uses.
        /// </summary>
        public invenfis(System.Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// The loader stays null when the parameterless constructor is used, and since its setter
        /// is private, nothing outside this class can supply it later.
        /// </summary>
        private System.Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            // Each literal name must stay equal to its property name, or bound listeners miss the
            // change; notification fires even when the value is unchanged.
            set { _id = value; OnPropertyChanged("id"); }
        }
        public System.DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged("fecha"); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }
        public bool ajustado
        {
            get { return _ajustado; }
            set { _ajustado = value; OnPropertyChanged("ajustado"); }
        }
        public string logusucreo
        {
            get { return _logusucreo; }
            set { _logusucreo = value; OnPropertyChanged("logusucreo"); }
        }
        public string logusumodi
        {
            get { return _logusumodi; }
            set { _logusumodi= value; OnPropertyChanged("logusumodi"); }
        }
        /// <summary>
        /// logfecreo and logfemodi are nullable, so an unset value reads as null, whereas fecha
        /// defaults to DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> logfecreo
        {
            get { return _logfecreo; }
            set { _logfecreo = value; OnPropertyChanged("logfecreo"); }
        }
        public Nullable<System.DateTime> logfemodi
        {
            get { return _logfemodi; }
            set { _logfemodi = value; OnPropertyChanged("logfemodi"); }
        }
        public string logpc
        {
            get { return _logpc; }
            set { _logpc = value; OnPropertyChanged("logpc");
                    }
        }
        public string logpcmodi
        {
            get { return _logpcmodi; }
            set { _logpcmodi = value; OnPropertyChanged("logpcmodi"); }
        }
        public Nullable<int> grupoinvenfisID
        {
            get { return _grupoinvenfisID; }
            set { _grupoinvenfisID = value; OnPropertyChanged("grupoinvenfisID"); }
        }
        public bool protejido
        {
            get { return _protejido; }
            set { _protejido = value; OnPropertyChanged("protejido"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        public string bodegaID
        {
            get { return _bodegaID; }
            set { _bodegaID = value; OnPropertyChanged("bodegaID"); }
        }
        public string estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged("estado"); }
        }

        /// <summary>
        /// The getter calls LazyLoader.Load on every read with no key check, passing the backing
        /// field by reference so the loader can fill it in place.
        /// </summary>
        private ICollection<invenfisdet> _invenfisdets;
        public virtual ICollection<invenfisdet> invenfisdets
        {
            get => LazyLoader.Load(this, ref _invenfisdets);
            set => _invenfisdets = value;
        }

        private bodega _bodega;
        public virtual bodega bodega
        {
            // _bodega?.codigo is null when nothing is cached; when ShoudLoadNavigationProperty
            // returns true the cached object is returned as is, otherwise the loader is called.
            get => ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID) ? _bodega : LazyLoader.Load(this, ref _bodega);
            // Navigation setters assign the field without raising OnPropertyChanged, unlike the
            // scalar setters.
            set => _bodega = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        private grupoinvenfis _grupoinvenfis;
        public virtual grupoinvenfis grupoinvenfis
        {
            // The nullable grupoinvenfisID is compared with grupoinvenfis.codigo, so a null key is
            // passed through as is.
            get => ShoudLoadNavigationProperty(_grupoinvenfis?.codigo, grupoinvenfisID) ? _grupoinvenfis : LazyLoader.Load(this, ref _grupoinvenfis);
            set => _grupoinvenfis = value;
        }
    
        /// <summary>
        /// For example, id 12 and nombre "Lote" give "12 Lote", and a null nombre gives "12 "
        /// because concatenation treats null as empty.
        /// </summary>
        public override String ToString()
        {
            return this.id + " " + this.nombre;
        }
    }
}
