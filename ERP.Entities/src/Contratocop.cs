/*
 * Holds a row that links a tercero, a copropiedad and an empresa by key, with a start date, an
 * optional end date and an int diafacturacion. It uses the same change-notifying, lazily loaded
 * shape as the other entities. The parameterless constructor seeds consservicios with an empty
 * HashSet, and the loader constructor runs it first through this(). Each reference getter pairs
 * the cached entity's id with copropiedadID, empresaID or terceroID before deciding whether to
 * call Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Fennetix.Common.Core;
using ERP.Constants;
using static ERP.Entities.Extensions.PocoLoadingExtensions;
using Fennetix.Common.Core;
using System.Collections;
using System.Collections.Generic;


namespace ERP.Entities
{
    public partial class contratocop: BindableBase
    {
    
        /// <summary>
        /// The chained this() creates consservicios before the delegate is stored.
        /// </summary>
        public contratocop(Action<object, string> lazyLoader) : this()
        {
           LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Null if only the parameterless constructor ran, but still passed to Load by the getters
        /// below.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        
        private int _id;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private string _terceroID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string terceroID
        {
            get
            {
                return _terceroID;
            }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        private int _copropiedadID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int copropiedadID
        {
            get
            {
                return _copropiedadID;
            }
            set
            {
                _copropiedadID = value;
                OnPropertyChanged("copropiedadID");
            }
        }
        private DateTime _fechainicial;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public DateTime fechainicial
        {
            get
            {
                return _fechainicial;
            }
            set
            {
                _fechainicial = value;
                OnPropertyChanged("fechainicial");
            }
        }
        /// <summary>
        /// Nullable, unlike fechainicial, so an open-ended row can leave it null.
        /// </summary>
        private Nullable<System.DateTime> _fechafinal;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<System.DateTime> fechafinal
        {
            get
            {
                return _fechafinal;
            }
            set
            {
                _fechafinal = value;
                OnPropertyChanged("fechafinal");
            }
        }
        /// <summary>
        /// The setter accepts any int and enforces no range.
        /// </summary>
        private int _diafacturacion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int diafacturacion
        {
            get
            {
                return _diafacturacion;
            }
            set
            {
                _diafacturacion = value;
                OnPropertyChanged("diafacturacion");
            }
        }
        private int _empresaID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        #region Navigation Properties
    
        private ICollection<consservicio> _consservicios;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<consservicio> consservicios
        {
            get
            {
                // Collections skip the key check, so Load runs on each read of this property.
                return LazyLoader.Load(this, ref _consservicios, "consservicios");
            }
            set
            {
                _consservicios=value;
            }
        }
        private copropiedad _copropiedad;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual copropiedad copropiedad
        {
            get
            {
                // Pairs the cached copropiedad's id with the int copropiedadID, which is 0 when
                // unset.
                return ShoudLoadNavigationProperty(_copropiedad?.id, copropiedadID)? LazyLoader.Load(this, ref _copropiedad, "copropiedad"): _copropiedad;
            }
            set
            {
                _copropiedad=value;
            }
        }
        private empresa _empresa;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                return ShoudLoadNavigationProperty(_empresa?.id, empresaID)? LazyLoader.Load(this, ref _empresa, "empresa"): _empresa;
            }
            set
            {
                _empresa=value;
            }
        }
        private tercero _tercero;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                // Pairs the cached tercero's id with terceroID.
                return ShoudLoadNavigationProperty(_tercero?.id, terceroID)? LazyLoader.Load(this, ref _tercero, "tercero"): _tercero;
            }
            set
            {
                _tercero=value;
            }
        }

        #endregion
    }

    partial class contratocop
    {
        public contratocop()
        {
                // Assigns through the setter, which only writes the field, so no load happens
                // during construction.
                this.consservicios = new HashSet<consservicio>();
        }
        /// <summary>
        /// Reads copropiedad and tercero through their lazy getters; a part that does not resolve
        /// to an entity is left empty; e.g. "5 - Torre Norte - Ana Ruiz".
        /// </summary>
        public override string ToString()
        {
            // When neither reference resolves, id 5 gives "5 -  - ", with both separators kept.
            return (this.id).ToString()+" - " + this.copropiedad?.nombre+" - " + this.tercero?.nombrecompleto;
        }
    }

}
