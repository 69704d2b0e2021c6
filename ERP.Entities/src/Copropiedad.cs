/*
 * Represents a copropiedad row with change-notifying scalar properties and lazily loaded
 * relations, built the same way as contratocop. Its collections, contratocops and documentos,
 * start as empty HashSets from the parameterless constructor, which the loader constructor runs
 * first. After that, their getters defer to Load on every read. The references to barrio, ccosto
 * and ciudad are matched by codigo against string keys, while empresa is matched by id against the
 * int empresaID. ToString joins id and nombre into a short label, and contratocop's label reads
 * nombre through its copropiedad reference.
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
    public partial class copropiedad: BindableBase
    {
    
        /// <summary>
        /// Because this() runs first, both collections exist before the delegate is stored.
        /// </summary>
        public copropiedad(Action<object, string> lazyLoader) : this()
        {
           LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Stays null with the parameterless constructor, yet the getters still hand it to Load.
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
                // A literal name string: renaming the property means updating it. The notification
                // is raised even when the value does not change.
                OnPropertyChanged("id");
            }
        }
        /// <summary>
        /// Read by this class's ToString and, through the copropiedad navigation, by
        /// contratocop.ToString.
        /// </summary>
        private string _nombre;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private string _nro;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nro
        {
            get
            {
                return _nro;
            }
            set
            {
                _nro = value;
                OnPropertyChanged("nro");
            }
        }
        private string _observac;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string observac
        {
            get
            {
                return _observac;
            }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }
        private string _direccion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string direccion
        {
            get
            {
                return _direccion;
            }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }
        private string _telefono;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string telefono
        {
            get
            {
                return _telefono;
            }
            set
            {
                _telefono = value;
                OnPropertyChanged("telefono");
            }
        }
        /// <summary>
        /// Paired with the cached barrio's codigo in the barrio getter.
        /// </summary>
        private string _barrioID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string barrioID
        {
            get
            {
                return _barrioID;
            }
            set
            {
                _barrioID = value;
                OnPropertyChanged("barrioID");
            }
        }
        /// <summary>
        /// Paired with the cached ciudad's codigo in the ciudad getter.
        /// </summary>
        private string _ciudadID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string ciudadID
        {
            get
            {
                return _ciudadID;
            }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        /// <summary>
        /// Nullable, like coeficiente, so an unset area stays null rather than 0.
        /// </summary>
        private Nullable<decimal> _area;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<decimal> area
        {
            get
            {
                return _area;
            }
            set
            {
                _area = value;
                OnPropertyChanged("area");
            }
        }
        /// <summary>
        /// Paired with the cached ccosto's codigo in the ccosto getter.
        /// </summary>
        private string _ccostoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string ccostoID
        {
            get
            {
                return _ccostoID;
            }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
        private Nullable<decimal> _coeficiente;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<decimal> coeficiente
        {
            get
            {
                return _coeficiente;
            }
            set
            {
                _coeficiente = value;
                OnPropertyChanged("coeficiente");
            }
        }
        /// <summary>
        /// Non-nullable, so it is 0 when unset, and that 0 is what the empresa getter passes as the
        /// key value.
        /// </summary>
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
    
        /// <summary>
        /// Plays the opposite role to contratocop.copropiedad. The setters here only assign fields,
        /// so the two sides are never kept in step automatically.
        /// </summary>
        private ICollection<contratocop> _contratocops;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<contratocop> contratocops
        {
            get
            {
                // No key check for collections; every read calls Load with the field by ref.
                return LazyLoader.Load(this, ref _contratocops, "contratocops");
            }
            set
            {
                // Writes only the field, with no notification and no loader call.
                _contratocops=value;
            }
        }
        private ICollection<documento> _documentos;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<documento> documentos
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos, "documentos");
            }
            set
            {
                _documentos=value;
            }
        }
        private barrio _barrio;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual barrio barrio
        {
            get
            {
                // _barrio?.codigo is null until a barrio is cached. When the check returns false,
                // the cached field is returned without loading.
                return ShoudLoadNavigationProperty(_barrio?.codigo, barrioID)? LazyLoader.Load(this, ref _barrio, "barrio"): _barrio;
            }
            set
            {
                _barrio=value;
            }
        }
        private ccosto _ccosto;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ccosto ccosto
        {
            get
            {
                // Pairs the cached ccosto's codigo with ccostoID.
                return ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID)? LazyLoader.Load(this, ref _ccosto, "ccosto"): _ccosto;
            }
            set
            {
                _ccosto=value;
            }
        }
        private ciudad _ciudad;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ciudad ciudad
        {
            get
            {
                // Pairs the cached ciudad's codigo with ciudadID.
                return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID)? LazyLoader.Load(this, ref _ciudad, "ciudad"): _ciudad;
            }
            set
            {
                _ciudad=value;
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
                // Pairs the cached empresa's id with the int empresaID.
                return ShoudLoadNavigationProperty(_empresa?.id, empresaID)? LazyLoader.Load(this, ref _empresa, "empresa"): _empresa;
            }
            set
            {
                _empresa=value;
            }
        }

        #endregion
    }

    partial class copropiedad
    {
        public copropiedad()
        {
                // Both assignments go through setters that only write fields, so new instances
                // have empty, non-null sets.
                this.contratocops = new HashSet<contratocop>();
                this.documentos = new HashSet<documento>();
        }
        
        public override string ToString()
        {
                // It reads no navigation property, so it never triggers a load. For id 7 and
                // nombre "Torre A" it returns "7 - Torre A". A null nombre yields "7 - ".
                return id.ToString() + " - " + this.nombre;
        }  
    }

}
