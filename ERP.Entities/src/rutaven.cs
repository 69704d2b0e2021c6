/*
 * Holds a named route for a seller within a company, with a type code and an optional link to a
 * principal route of the same class. The constructor starts three collections empty: other rutaven
 * objects, detail lines and validity periods. The collection getters go straight to Load on every
 * read. The company, principal-route and seller getters first compare the held object's key with
 * the matching ID property.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{

    public class rutaven : BindableBase
    {
        public rutaven()
        {
            // rutavenes holds objects of this same class, so the type refers to itself both here
            // and through rutavenprincipal.
            rutavenes = new HashSet<rutaven>();
            rutavendets = new HashSet<rutavendet>();
            rutavenvigencias = new HashSet<rutavenvigencia>();
        }

        public rutaven(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        private string _nombre;
        private string _vendedorID;
        private int _empresaID;
        /// <summary>
        /// A short code stored as given; this class does not check it against any set of allowed
        /// values.
        /// </summary>
        private short _tiporuta;
        /// <summary>
        /// Nullable, so a route can stand alone; when this is null, the rutavenprincipal getter
        /// passes null as the key to the load check.
        /// </summary>
        private Nullable<int> _rutavenprincipalID;
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public string nombre 
        { 
            get{
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public string vendedorID 
        { 
            get{
                return _vendedorID;
            }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        public int empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public short tiporuta 
        { 
            get{
                return _tiporuta;
            }
            set
            {
                _tiporuta = value;
                OnPropertyChanged("tiporuta");
            }
        }

        public Nullable<int> rutavenprincipalID 
        { 
            get{
                return _rutavenprincipalID;
            }
            set
            {
                _rutavenprincipalID = value;
                OnPropertyChanged("rutavenprincipalID");
            }
        }
        #endregion

        #region Navigation Properties
        private ICollection<rutaven> _rutavenes;
        public virtual ICollection<rutaven> rutavenes 
        { 
            get
            {
                // Called on every read with no key check; whatever Load returns is what callers
                // receive.
                return LazyLoader.Load(this, ref _rutavenes, "rutavenes");
            }
            set
            {
                _rutavenes = value;
            }
        }

        private ICollection<rutavendet> _rutavendets;
        public virtual ICollection<rutavendet> rutavendets 
        { 
            get
            {
                return LazyLoader.Load(this, ref _rutavendets, "rutavendets");
            }
            set
            {
                _rutavendets = value;
            }
        }

        private ICollection<rutavenvigencia> _rutavenvigencias;
        public virtual ICollection<rutavenvigencia> rutavenvigencias 
        { 
            get
            {
                return LazyLoader.Load(this, ref _rutavenvigencias, "rutavenvigencias");
            }
            set
            {
                _rutavenvigencias = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

        /// <summary>
        /// The setter stores the object only; rutavenprincipalID is not updated from it.
        /// </summary>
        private rutaven _rutavenprincipal;
        public virtual rutaven rutavenprincipal 
        { 
            get
            {
                // Compares the held principal route's id with rutavenprincipalID; both sides are
                // rutaven objects, so the loaded principal has its own rutavenprincipal getter.
                if (this.ShoudLoadNavigationProperty(_rutavenprincipal?.id, this.rutavenprincipalID))
                   return LazyLoader.Load(this, ref _rutavenprincipal, "rutavenprincipal");
                return _rutavenprincipal;
            }
            set
            {
                _rutavenprincipal = value;
            }
        }

        private tercero _tercero;
        public virtual tercero tercero 
        { 
            get
            {
                // The seller is resolved as a tercero through vendedorID, so the navigation name
                // and the key name differ.
                if (this.ShoudLoadNavigationProperty(_tercero?.id, this.vendedorID))
                   return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set
            {
                _tercero = value;
            }
        }
        #endregion

        /// <summary>
        /// Joins id, a spaced hyphen and nombre: id 12 with nombre Norte gives "12 - Norte". A null
        /// nombre concatenates as empty, giving "12 - ".
        /// </summary>
        public override string ToString()
        {
            return id.ToString() + " - " + nombre;
        }

    }
}
