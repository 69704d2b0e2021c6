/*
 * Holds one tarica record as change-notifying properties whose setters store the value and then
 * raise OnPropertyChanged with the property's name. Collection navigations pass their backing
 * field by reference to LazyLoader.Load and return its result. The four single-entity navigations
 * first call ShoudLoadNavigationProperty with the cached entity's key and the matching foreign-key
 * property, and return the cached field unchanged when it answers false. The parameterless
 * constructor fills the seven collections with empty HashSets, and ToString joins codigo and
 * detalle into a label.
 */
namespace ERP.Entities
{
    using ERP.Constants;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using ERP.Constants;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;
    public class tarica : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor, so the empty collections exist before the
        /// loader is stored. This is the only place LazyLoader is assigned, so instances built
        /// without it keep a null loader.
        /// </summary>
        public tarica(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Private with a private setter. Every navigation getter below passes this entity and a
        /// reference to its backing field through it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        #region Propiedades

        private string _codigo;
        /// <summary>
        /// The setter checks nothing and does not compare old and new values, so the notification
        /// fires even for an unchanged value. All scalar properties here work this way.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        private string _detalle;
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged("detalle"); }
        }

        private decimal _pica;
        /// <summary>
        /// Neither pica nor monto is validated or linked to the other here; any decimal, including
        /// a negative one, is stored.
        /// </summary>
        public decimal pica
        {
            get { return _pica; }
            set { _pica = value; OnPropertyChanged("pica"); }
        }

        private decimal _monto;
        public decimal monto
        {
            get { return _monto; }
            set { _monto = value; OnPropertyChanged("monto"); }
        }

        private string _ctareticaID;
        /// <summary>
        /// String foreign key that the cuenta getter compares, through ShoudLoadNavigationProperty,
        /// with the cached cuenta's codigo. Setting it does not drop a cuenta already loaded.
        /// </summary>
        public string ctareticaID
        {
            get { return _ctareticaID; }
            set { _ctareticaID = value; OnPropertyChanged("ctareticaID"); }
        }

        private byte[] _versionfila;
        /// <summary>
        /// The setter keeps the given array reference, so later edits to its contents raise no
        /// notification.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set { _versionfila = value; OnPropertyChanged("versionfila"); }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        private DateTime? _fcreo;
        public DateTime? fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo"); }
        }

        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor"); }
        }

        private DateTime? _fupdate;
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        private string _tarbombID;
        /// <summary>
        /// Paired with the tarbomb navigation. Changing it leaves an already cached tarbomb in
        /// place.
        /// </summary>
        public string tarbombID
        {
            get { return _tarbombID; }
            set { _tarbombID = value; OnPropertyChanged("tarbombID"); }
        }

        private int _tiporetencion;
        public int tiporetencion
        {
            get { return _tiporetencion; }
            set { _tiporetencion = value; OnPropertyChanged("tiporetencion"); }
        }

        private int _empresaID;
        /// <summary>
        /// Not nullable, so it is 0 until set. The empresa getter passes it next to the cached
        /// empresa's id.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        private int? _impuestoID;
        public int? impuestoID
        {
            get { return _impuestoID; }
            set { _impuestoID = value; OnPropertyChanged("impuestoID"); }
        }

        private bool _activo;
        public bool activo
        {
            get { return _activo; }
            set { _activo = value; OnPropertyChanged("activo"); }
        }
        #endregion
        #region Navegación

        private ICollection<documento_aux> _documento_aux;
        /// <summary>
        /// The getter returns Load's result after handing it _documento_aux by reference. The
        /// setter raises no notification, unlike the scalar properties, and every collection below
        /// follows the same pattern.
        /// </summary>
        public virtual ICollection<documento_aux> documento_aux
        {
            get
            {
                return LazyLoader.Load(this, ref _documento_aux);
            }
            set { _documento_aux = value; }
        }

        private ICollection<documento> _documentos;
        public virtual ICollection<documento> documentos
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos);
            }
            set { _documentos = value; }
        }

        private ICollection<empresa> _empresas_reteicadescontID;
        public virtual ICollection<empresa> empresas_reteicadescontID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_reteicadescontID);
            }
            set { _empresas_reteicadescontID = value; }
        }

        private ICollection<empresa> _empresas_taricaID;
        public virtual ICollection<empresa> empresas_taricaID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_taricaID);
            }
            set { _empresas_taricaID = value; }
        }

        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones;
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones
        {
            get
            {
                return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones);
            }
            set { _favrecurrconfigprogramaciones = value; }
        }

        private ICollection<gruporestricvend> _gruporestricvend;
        public virtual ICollection<gruporestricvend> gruporestricvend
        {
            get
            {
                return LazyLoader.Load(this, ref _gruporestricvend);
            }
            set { _gruporestricvend = value; }
        }

        private ICollection<tercero> _terceros;
        public virtual ICollection<tercero> terceros
        {
            get
            {
                return LazyLoader.Load(this, ref _terceros);
            }
            set { _terceros = value; }
        }

        private cuenta _cuenta;
        public virtual cuenta cuenta
        {
            get
            {
                // The first argument is null when no cuenta is cached. On false the cached field
                // is returned as it is, even if null, without calling Load. On true Load receives
                // the field by reference and its result is returned.
                if (!ShoudLoadNavigationProperty(_cuenta?.codigo, ctareticaID))
                    return _cuenta;
                return LazyLoader.Load(this, ref _cuenta);
            }
            set { _cuenta = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            // Assigning an empresa does not change empresaID, so the key and the cached entity can
            // drift apart.
            set { _empresa = value; }
        }

        private imptoimpuesto _imptoimpuesto;
        public virtual imptoimpuesto imptoimpuesto
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_imptoimpuesto?.id, impuestoID))
                    return _imptoimpuesto;
                return LazyLoader.Load(this, ref _imptoimpuesto);
            }
            set { _imptoimpuesto = value; }
        }

        private tarbomb _tarbomb;
        public virtual tarbomb tarbomb
        {
            get
            {
                // Both arguments can be null: one when no tarbomb is cached, the other when
                // tarbombID is unset.
                if (!ShoudLoadNavigationProperty(_tarbomb?.codigo, tarbombID))
                    return _tarbomb;
                return LazyLoader.Load(this, ref _tarbomb);
            }
            set { _tarbomb = value; }
        }
        #endregion
        /// <summary>
        /// Assigns an empty HashSet to each of the seven collections through their setters.
        /// LazyLoader stays null on this path, and a set ignores a duplicate added to it.
        /// </summary>
        public tarica()
        {
            this.documentos = new HashSet<documento>();
            this.documento_aux = new HashSet<documento_aux>();
            this.empresas_reteicadescontID = new HashSet<empresa>();
            this.empresas_taricaID = new HashSet<empresa>();
            this.favrecurrconfigprogramaciones = new HashSet<favrecurrconfigprogramacion>();
            this.gruporestricvend = new HashSet<gruporestricvend>();
            this.terceros = new HashSet<tercero>();
        }
        public override string ToString()
        {
            // Null parts become empty text in the concatenation. For example, codigo "07" with
            // detalle "X" gives "07  -  X", and a null detalle gives "07  -  ".
            return codigo + "  -  " + detalle;
        }

    }
}
