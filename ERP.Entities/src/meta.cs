/*
 * Defines a goal for an empresa: an active flag, integer class and dimension codes, a period
 * count, a name, an external code and notes. It also has metaitem and reglaart collections and an
 * empresa reference. Scalar setters store and notify by name. Collections load through
 * LazyLoader.Load on every read, and empresa is loaded only when ShoudLoadNavigationProperty says
 * the cached one does not fit. ToString shows id and nombre.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class meta : BindableBase
    {
        #region Primitive Properties

        /// <summary>
        /// The int key that metaitem's meta getter compares with its metaID.
        /// </summary>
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

        public bool activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }
        private bool _activo;

        /// <summary>
        /// Stored as plain ints; this class gives no meaning to their values and checks no range.
        /// </summary>
        public int clasemeta
        {
            get { return _clasemeta; }
            set
            {
                _clasemeta = value;
                OnPropertyChanged("clasemeta");
            }
        }
        private int _clasemeta;

        public int dimensionmeta
        {
            get { return _dimensionmeta; }
            set
            {
                _dimensionmeta = value;
                OnPropertyChanged("dimensionmeta");
            }
        }
        private int _dimensionmeta;

        /// <summary>
        /// A count with no bounds enforced here; 0 and negative values are stored as given.
        /// </summary>
        public int numperiodoventapromedio
        {
            get { return _numperiodoventapromedio; }
            set
            {
                _numperiodoventapromedio = value;
                OnPropertyChanged("numperiodoventapromedio");
            }
        }
        private int _numperiodoventapromedio;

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

        public string codigoexterno
        {
            get { return _codigoexterno; }
            set
            {
                _codigoexterno = value;
                OnPropertyChanged("codigoexterno");
            }
        }
        private string _codigoexterno;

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

        #endregion

        #region Navigation Properties

        public virtual ICollection<metaitem> metaitems
        {
            // Calls Load on every read with no key check, unlike the empresa reference below.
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
        
        public virtual empresa empresa
        {
            get
            {
                // The check gets the cached empresa's id, or null when none is cached, together
                // with empresaID; when it returns false, the cached field is returned unchanged.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                else
                    return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Replaces only the object; empresaID and change notifications are not touched.
                _empresa = value;
            }
        }
        private empresa _empresa;

        #endregion

        #region Constructors

        /// <summary>
        /// Both collections start as empty HashSets, so the fields are non-null even when no loader
        /// is given.
        /// </summary>
        public meta()
        {
            this.metaitems = new HashSet<metaitem>();
            this.reglaarts = new HashSet<reglaart>();
        }

        /// <summary>
        /// Runs this() first so the collections exist, and then stores the delegate the getters
        /// pass to Load.
        /// </summary>
        public meta(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        public override string ToString()
        {
            // For example, id 7 and nombre "Ventas" give "7 - Ventas"; a null nombre gives "7 - ".
            return $"{id} - {nombre}";
        }
    }
}
