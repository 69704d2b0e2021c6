/*
 * Holds a pricing model of an empresa. Its name, calculation method, base cost type and rounding
 * formula are stored as strings, and the rounding factor as an int. It also has artsmodelopre and
 * listprecio collections and an empresa reference. Setters store the value and notify by name.
 * Collections load through LazyLoader.Load on every read, and empresa is reloaded only when
 * ShoudLoadNavigationProperty says the cached object does not fit empresaID.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class modeloprecio : BindableBase
    {
        #region Primitive Properties

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;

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

        /// <summary>
        /// The method, cost type and rounding formula are free strings; nothing here parses them or
        /// checks them against factorredondeo.
        /// </summary>
        public string metodocalc
        {
            get { return _metodocalc; }
            set
            {
                _metodocalc = value;
                OnPropertyChanged("metodocalc");
            }
        }
        private string _metodocalc;

        public string tipocostobase
        {
            get { return _tipocostobase; }
            set
            {
                _tipocostobase = value;
                OnPropertyChanged("tipocostobase");
            }
        }
        private string _tipocostobase;

        public string formularedondeo
        {
            get { return _formularedondeo; }
            set
            {
                _formularedondeo = value;
                OnPropertyChanged("formularedondeo");
            }
        }
        private string _formularedondeo;

        /// <summary>
        /// An int with no range check, so 0 and negative values are stored as given.
        /// </summary>
        public int factorredondeo
        {
            get { return _factorredondeo; }
            set
            {
                _factorredondeo = value;
                OnPropertyChanged("factorredondeo");
            }
        }
        private int _factorredondeo;

        #endregion

        #region Navigation Properties

        public virtual ICollection<artsmodelopre> artsmodelopres
        {
            // No key check: Load is called with the field by ref on every read.
            get { return LazyLoader.Load(this, ref _artsmodelopres); }
            set { _artsmodelopres = value; }
        }
        private ICollection<artsmodelopre> _artsmodelopres;
        
        public virtual ICollection<listprecio> listprecios
        {
            get { return LazyLoader.Load(this, ref _listprecios); }
            set { _listprecios = value; }
        }
        private ICollection<listprecio> _listprecios;
        
        public virtual empresa empresa
        {
            get
            {
                // The check gets the cached empresa's id, or null when none is cached, together
                // with empresaID.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                else
                    return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Assigns only the object; empresaID keeps its value and no notification is
                // raised.
                _empresa = value;
            }
        }
        private empresa _empresa;

        #endregion

        #region Constructors

        /// <summary>
        /// Both collections start as empty HashSets, so their fields are never null right after
        /// construction.
        /// </summary>
        public modeloprecio()
        {
            this.artsmodelopres = new HashSet<artsmodelopre>();
            this.listprecios = new HashSet<listprecio>();
        }

        /// <summary>
        /// The collections are created by this() before LazyLoader is assigned.
        /// </summary>
        public modeloprecio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
