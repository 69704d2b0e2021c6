/*
 * Holds one record with a long id, an optional parent key, a descripcion, an esdireccion flag and
 * creation and modification stamps. It refers to its own type twice: as a single
 * dircontactbasepadre matched on dircontactbasepadreID, and as the dircontactbases collection. It
 * also holds direccionpostal, infocontacto and terdircontactrela collections. Scalars pass their
 * own name to OnPropertyChanged when set, and the related data goes through an injected loader
 * delegate. The parameterless constructor gives all four collections empty HashSets before the
 * loader overload stores the delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class dircontactbase : BindableBase
    {
        private long _id;
        /// <summary>
        /// Nullable, so a record can have no parent key. In that case the parent getter receives
        /// null for the foreign key.
        /// </summary>
        private long? _dircontactbasepadreID;
        private string _descripcion;
        private bool _esdireccion;
        /// <summary>
        /// The four stamp fields are plain values with no logic attached. The DateTime ones default
        /// to DateTime.MinValue when they are never set.
        /// </summary>
        private DateTime _fechacreacion;
        private string _creadopor;
        private DateTime _fechamodifica;
        private string _modificadopor;
        /// <summary>
        /// Same element type as this class, so a dircontactbase can list other dircontactbase
        /// instances beside its single parent reference.
        /// </summary>
        private ICollection<dircontactbase> _dircontactbases;
        private ICollection<direccionpostal> _direccionpostales;
        private ICollection<infocontacto> _infocontactos;
        private ICollection<terdircontactrela> _terdircontactrelas;
        private dircontactbase _dircontactbasepadre;
        /// <summary>
        /// Chains to this(), so the collections exist before LazyLoader is stored. Without the
        /// chain, only the delegate would be set and the four collection fields would stay null.
        /// </summary>
        public dircontactbase(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public long? dircontactbasepadreID
        {
            get { return _dircontactbasepadreID; }
            set
            {
                _dircontactbasepadreID = value;
                OnPropertyChanged("dircontactbasepadreID");
            }
        }
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        public bool esdireccion
        {
            get { return _esdireccion; }
            set
            {
                _esdireccion = value;
                OnPropertyChanged("esdireccion");
            }
        }
        public DateTime fechacreacion
        {
            get { return _fechacreacion; }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged("fechacreacion");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        public DateTime fechamodifica
        {
            get { return _fechamodifica; }
            set
            {
                _fechamodifica = value;
                OnPropertyChanged("fechamodifica");
            }
        }
        public string modificadopor
        {
            get { return _modificadopor; }
            set
            {
                _modificadopor = value;
                OnPropertyChanged("modificadopor");
            }
        }
        public virtual ICollection<dircontactbase> dircontactbases
        {
            get
            {
                // Every read calls Load with the field by ref, with no key check first. The
                // collection returned is whatever the field holds after that call.
                return LazyLoader.Load(this, ref _dircontactbases);
            }
            set
            {
                _dircontactbases = value;
            }
        }
        public virtual ICollection<direccionpostal> direccionpostales
        {
            get
            {
                return LazyLoader.Load(this, ref _direccionpostales);
            }
            set
            {
                _direccionpostales = value;
            }
        }
        public virtual ICollection<infocontacto> infocontactos
        {
            get
            {
                return LazyLoader.Load(this, ref _infocontactos);
            }
            set
            {
                _infocontactos = value;
            }
        }
        public virtual ICollection<terdircontactrela> terdircontactrelas
        {
            get
            {
                return LazyLoader.Load(this, ref _terdircontactrelas);
            }
            set
            {
                _terdircontactrelas = value;
            }
        }
        public virtual dircontactbase dircontactbasepadre
        {
            get
            {
                // Both type arguments are long?, because the parent key is nullable and
                // `_dircontactbasepadre?.id` is null when nothing is cached. A root record with
                // nothing loaded passes (null, null).
                if (!ShoudLoadNavigationProperty<long?, long?>(_dircontactbasepadre?.id, _dircontactbasepadreID))
                {
                    return _dircontactbasepadre;
                }
                return LazyLoader.Load(this, ref _dircontactbasepadre);
            }
            set
            {
                // Replaces only the cached object. dircontactbasepadreID stays as it was and no
                // OnPropertyChanged is called.
                _dircontactbasepadre = value;
            }
        }
        public dircontactbase()
        {
            // Each collection is set through its setter, which only stores the value, so no Load
            // call happens here.
            this.dircontactbases = new HashSet<dircontactbase>();
            this.direccionpostales = new HashSet<direccionpostal>();
            this.infocontactos = new HashSet<infocontacto>();
            this.terdircontactrelas = new HashSet<terdircontactrela>();
        }
    }
}
