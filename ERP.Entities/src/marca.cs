/*
 * Represents a brand keyed by its string codigo. It carries audit fields, a row-version byte array
 * and an optional parent brand referenced by codigo. Scalar setters raise OnPropertyChanged with
 * their own name. Collection properties always go through LazyLoader.Load, while the empresa and
 * marcapadre references first ask ShoudLoadNavigationProperty whether the cached object must be
 * replaced. The parameterless constructor fills every collection with an empty HashSet, the
 * delegate-taking constructor runs it before storing the loader, and ToString joins codigo and
 * nombre for display.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class marca : BindableBase
    {
        #region Primitive Properties

        /// <summary>
        /// The key other types match against: marcapadre here and the marca reference in metaitem
        /// compare their string keys with a cached marca's codigo.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        private string _codigo;

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private string _nombre;

        public string observacion
        {
            get { return _observacion; }
            set
            {
                _observacion = value;
                OnPropertyChanged("observacion");
            }
        }
        private string _observacion;

        /// <summary>
        /// The setter stores the array reference it is given and notifies only when the property is
        /// assigned; changing bytes inside the array raises no notification.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        private byte[] _versionfila;

        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        private string _creadopor;

        /// <summary>
        /// Nullable timestamps, so a marca can have no creation or update time. Nothing in this
        /// class sets them or ties them to creadopor and modifipor.
        /// </summary>
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
        private Nullable<System.DateTime> _fcreo;

        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        private string _modifipor;

        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        private Nullable<System.DateTime> _fupdate;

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

        /// <summary>
        /// A string, matched against a cached parent's codigo rather than a numeric id; null leaves
        /// the marca without a parent key.
        /// </summary>
        public string marcapadreID
        {
            get { return _marcapadreID; }
            set
            {
                _marcapadreID = value;
                OnPropertyChanged("marcapadreID");
            }
        }
        private string _marcapadreID;

        #endregion

        #region Navigation Properties

        public virtual ICollection<articulo> articulos
        {
            // Collection getters skip ShoudLoadNavigationProperty and call Load on every read,
            // passing the field by ref so Load may replace the HashSet that the constructor put
            // there.
            get { return LazyLoader.Load(this, ref _articulos); }
            set { _articulos = value; }
        }
        private ICollection<articulo> _articulos;
        
        public virtual ICollection<artsmodelopre> artsmodelopres
        {
            get { return LazyLoader.Load(this, ref _artsmodelopres); }
            set { _artsmodelopres = value; }
        }
        private ICollection<artsmodelopre> _artsmodelopres;
        
        public virtual ICollection<artspromo> artspromos
        {
            get { return LazyLoader.Load(this, ref _artspromos); }
            set { _artspromos = value; }
        }
        private ICollection<artspromo> _artspromos;
        
        public virtual ICollection<clientemarcavend> clientemarcavend
        {
            get { return LazyLoader.Load(this, ref _clientemarcavend); }
            set { _clientemarcavend = value; }
        }
        private ICollection<clientemarcavend> _clientemarcavend;
        
        public virtual ICollection<marca> marcas
        {
            // Its element type is marca itself, and like the other seven collections it goes
            // through Load on every read.
            get { return LazyLoader.Load(this, ref _marcas); }
            set { _marcas = value; }
        }
        private ICollection<marca> _marcas;
        
        public virtual ICollection<metaitem> metaitems
        {
            get { return LazyLoader.Load(this, ref _metaitems); }
            set { _metaitems = value; }
        }
        private ICollection<metaitem> _metaitems;
        
        public virtual ICollection<reglaart> reglaarts
        {
            get { return LazyLoader.Load(this, ref _reglaarts); }
            set { _reglaarts = value; }
        }
        private ICollection<reglaart> _reglaarts;
        
        public virtual ICollection<reglapuntos> reglapuntos
        {
            get { return LazyLoader.Load(this, ref _reglapuntos); }
            set { _reglapuntos = value; }
        }
        private ICollection<reglapuntos> _reglapuntos;
        
        public virtual empresa empresa
        {
            get
            {
                // The check gets the cached empresa's int id, or null when none is cached,
                // together with empresaID.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                else
                    return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        private empresa _empresa;
        
        public virtual marca marcapadre
        {
            get
            {
                // Passes the cached parent's codigo and marcapadreID, both strings; with no parent
                // cached, the first argument is null.
                if (!ShoudLoadNavigationProperty(_marcapadre?.codigo, marcapadreID))
                    return _marcapadre;
                else
                    return LazyLoader.Load(this, ref _marcapadre);
            }
            set
            {
                // Stores the parent object only, leaving marcapadreID unchanged and raising no
                // notification.
                _marcapadre = value;
            }
        }
        private marca _marcapadre;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns through the property setters, which write the fields directly, so all eight
        /// backing fields start as empty sets rather than null.
        /// </summary>
        public marca()
        {
            this.articulos = new HashSet<articulo>();
            this.artsmodelopres = new HashSet<artsmodelopre>();
            this.artspromos = new HashSet<artspromo>();
            this.clientemarcavend = new HashSet<clientemarcavend>();
            this.marcas = new HashSet<marca>();
            this.metaitems = new HashSet<metaitem>();
            this.reglaarts = new HashSet<reglaart>();
            this.reglapuntos = new HashSet<reglapuntos>();
        }

        /// <summary>
        /// Chaining to this() makes the HashSets exist before LazyLoader is set, so Load's first
        /// call for a collection already receives a non-null field.
        /// </summary>
        public marca(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        public override string ToString()
        {
            // For example, codigo "M01" and nombre "Norte" give "M01  -  Norte", with two spaces
            // on each side of the dash. A null part concatenates as empty text, so a null codigo
            // gives "  -  Norte".
            return codigo + "  -  " + nombre;
        }
    }
}
