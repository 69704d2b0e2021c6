/*
 * Stores one target line of a meta: a date range, a target value, an achieved value, a completion
 * percentage and a pending value. It can be narrowed to a vendedor, articulo, grupo or marca
 * through string codes. Each scalar setter stores the value and notifies by name. Each of the six
 * references passes its cached object's key and its own foreign key to ShoudLoadNavigationProperty
 * before falling back to LazyLoader.Load. The class has no collections, so its parameterless
 * constructor does nothing.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class metaitem : BindableBase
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

        public int metaID
        {
            get { return _metaID; }
            set
            {
                _metaID = value;
                OnPropertyChanged("metaID");
            }
        }
        private int _metaID;

        /// <summary>
        /// String keys; any mix of vendedorID, articuloID, grupoID and marcaID, including all null,
        /// is stored without checks.
        /// </summary>
        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }
        private string _vendedorID;

        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        private string _articuloID;

        public string grupoID
        {
            get { return _grupoID; }
            set
            {
                _grupoID = value;
                OnPropertyChanged("grupoID");
            }
        }
        private string _grupoID;

        public string marcaID
        {
            get { return _marcaID; }
            set
            {
                _marcaID = value;
                OnPropertyChanged("marcaID");
            }
        }
        private string _marcaID;

        /// <summary>
        /// Not nullable, so a date never assigned holds DateTime.MinValue; nothing here checks that
        /// fdesde comes before fhasta.
        /// </summary>
        public System.DateTime fdesde
        {
            get { return _fdesde; }
            set
            {
                _fdesde = value;
                OnPropertyChanged("fdesde");
            }
        }
        private System.DateTime _fdesde;

        public System.DateTime fhasta
        {
            get { return _fhasta; }
            set
            {
                _fhasta = value;
                OnPropertyChanged("fhasta");
            }
        }
        private System.DateTime _fhasta;

        public decimal valormeta
        {
            get { return _valormeta; }
            set
            {
                _valormeta = value;
                OnPropertyChanged("valormeta");
            }
        }
        private decimal _valormeta;

        /// <summary>
        /// The four decimals are independent fields: setting valormeta or valorcumplido does not
        /// recompute porcencumplimiento or valorpendiente. For example, setting valormeta to 200
        /// and valorcumplido to 150 leaves the other two at whatever was last assigned.
        /// </summary>
        public decimal valorcumplido
        {
            get { return _valorcumplido; }
            set
            {
                _valorcumplido = value;
                OnPropertyChanged("valorcumplido");
            }
        }
        private decimal _valorcumplido;

        public decimal porcencumplimiento
        {
            get { return _porcencumplimiento; }
            set
            {
                _porcencumplimiento = value;
                OnPropertyChanged("porcencumplimiento");
            }
        }
        private decimal _porcencumplimiento;

        public decimal valorpendiente
        {
            get { return _valorpendiente; }
            set
            {
                _valorpendiente = value;
                OnPropertyChanged("valorpendiente");
            }
        }
        private decimal _valorpendiente;

        #endregion

        #region Navigation Properties

        public virtual articulo articulo
        {
            get
            {
                // The articulo, grupo and marca references compare a cached codigo with a string
                // key, while meta, empresa and tercero pass a cached id.
                if (!ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))
                    return _articulo;
                else
                    return LazyLoader.Load(this, ref _articulo);
            }
            set
            {
                _articulo = value;
            }
        }
        private articulo _articulo;
        
        public virtual empresa empresa
        {
            get
            {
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
        
        public virtual grupo grupo
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_grupo?.codigo, grupoID))
                    return _grupo;
                else
                    return LazyLoader.Load(this, ref _grupo);
            }
            set
            {
                _grupo = value;
            }
        }
        private grupo _grupo;
        
        public virtual marca marca
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_marca?.codigo, marcaID))
                    return _marca;
                else
                    return LazyLoader.Load(this, ref _marca);
            }
            set
            {
                _marca = value;
            }
        }
        private marca _marca;
        
        public virtual meta meta
        {
            get
            {
                // Compares the cached meta's int id with metaID.
                if (!ShoudLoadNavigationProperty(_meta?.id, metaID))
                    return _meta;
                else
                    return LazyLoader.Load(this, ref _meta);
            }
            set
            {
                _meta = value;
            }
        }
        private meta _meta;
        
        public virtual tercero tercero
        {
            get
            {
                // The tercero reference is keyed by vendedorID, not by a field named after
                // tercero, and the cached tercero's id is passed alongside it.
                if (!ShoudLoadNavigationProperty(_tercero?.id, vendedorID))
                    return _tercero;
                else
                    return LazyLoader.Load(this, ref _tercero);
            }
            set
            {
                // Like every navigation setter here, it stores only the object; vendedorID stays
                // as it was and no notification is raised.
                _tercero = value;
            }
        }
        private tercero _tercero;

        #endregion

        #region Constructors

        /// <summary>
        /// With no collections to seed, the fields keep their defaults and LazyLoader stays null.
        /// </summary>
        public metaitem() {}

        /// <summary>
        /// Chains to this(), then stores the delegate that all six navigation getters pass to Load.
        /// </summary>
        public metaitem(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
