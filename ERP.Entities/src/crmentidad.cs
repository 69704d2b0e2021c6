/*
 * Holds one crmentidad record with these values, each set through a setter that raises
 * OnPropertyChanged: audit timestamps, audit user IDs, a type string, a description, a byte-array
 * version value, a company ID and an optional responsible-user ID. Its navigation properties are
 * read through Load on the LazyLoader delegate. They cover single actividad, campana, contacto,
 * faq, incidencia, oportunidad, prospecto and empresa references, three usuario references and one
 * crmactivirel collection. The parameterless constructor, which the delegate-taking one also runs,
 * puts an empty HashSet in that collection.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class crmentidad : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        /// <summary>
        /// Both audit timestamps are nullable, and nothing in the class sets them, so they stay
        /// null until assigned from outside.
        /// </summary>
        public Nullable<System.DateTime> logfechacreo
        {
            get => _logfechacreo;
            set
            {
                _logfechacreo = value;
                OnPropertyChanged("logfechacreo");
            }
        }
        private Nullable<System.DateTime> _logfechacreo;
    
        public Nullable<System.DateTime> logfechamodi
        {
            get => _logfechamodi;
            set
            {
                _logfechamodi = value;
                OnPropertyChanged("logfechamodi");
            }
        }
        private Nullable<System.DateTime> _logfechamodi;
    
        /// <summary>
        /// These user IDs are nullable ints, so a record without a known creator or modifier holds
        /// null. The usuario objects themselves are reached through separate navigation properties
        /// further down.
        /// </summary>
        public Nullable<int> logusucreoID
        {
            get => _logusucreoID;
            set
            {
                _logusucreoID = value;
                OnPropertyChanged("logusucreoID");
            }
        }
        private Nullable<int> _logusucreoID;
    
        public Nullable<int> logusumodificoID
        {
            get => _logusumodificoID;
            set
            {
                _logusumodificoID = value;
                OnPropertyChanged("logusumodificoID");
            }
        }
        private Nullable<int> _logusumodificoID;
    
        /// <summary>
        /// This accepts any string; the setter checks it against no fixed list of types.
        /// </summary>
        public string tipocrmentidad
        {
            get => _tipocrmentidad;
            set
            {
                _tipocrmentidad = value;
                OnPropertyChanged("tipocrmentidad");
            }
        }
        private string _tipocrmentidad;
    
        public string descripcion
        {
            get => _descripcion;
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        private string _descripcion;
    
        /// <summary>
        /// The setter keeps the array reference it is given, so editing its bytes in place changes
        /// the record without any notification. Only assigning a new array notifies.
        /// </summary>
        public byte[] versionfila
        {
            get => _versionfila;
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        private byte[] _versionfila;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;
    
        public Nullable<int> responsableID
        {
            get => _responsableID;
            set
            {
                _responsableID = value;
                OnPropertyChanged("responsableID");
            }
        }
        private Nullable<int> _responsableID;

        #endregion

        #region Navigation Properties
    
        public virtual actividad actividad
        {
            get => LazyLoader.Load(this, ref _actividad);
            set => _actividad = value;
        }
        private actividad _actividad;
    
        public virtual campana campana
        {
            get => LazyLoader.Load(this, ref _campana);
            set => _campana = value;
        }
        private campana _campana;
    
        public virtual contacto contacto
        {
            get => LazyLoader.Load(this, ref _contacto);
            set => _contacto = value;
        }
        private contacto _contacto;
    
        public virtual faq faq
        {
            get => LazyLoader.Load(this, ref _faq);
            set => _faq = value;
        }
        private faq _faq;
    
        /// <summary>
        /// This is the only collection here and the only navigation property the constructor seeds,
        /// so it is non-null on a new object until someone assigns null.
        /// </summary>
        public virtual ICollection<crmactivirel> crmactivirelscrment
        {
            get => LazyLoader.Load(this, ref _crmactivirelscrment);
            set => _crmactivirelscrment = value;
        }
        private ICollection<crmactivirel> _crmactivirelscrment;
    
        public virtual incidencia incidencia
        {
            get => LazyLoader.Load(this, ref _incidencia);
            set => _incidencia = value;
        }
        private incidencia _incidencia;
    
        public virtual oportunidad oportunidad
        {
            get => LazyLoader.Load(this, ref _oportunidad);
            set => _oportunidad = value;
        }
        private oportunidad _oportunidad;
    
        public virtual prospecto prospecto
        {
            get => LazyLoader.Load(this, ref _prospecto);
            set => _prospecto = value;
        }
        private prospecto _prospecto;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;
    
        /// <summary>
        /// Three properties share the usuario type. Each passes a different backing field to Load,
        /// and that separate field is what keeps them apart.
        /// </summary>
        public virtual usuario logusucreo
        {
            get => LazyLoader.Load(this, ref _logusucreo);
            set => _logusucreo = value;
        }
        private usuario _logusucreo;

        public virtual usuario logusumodifico
        {
            get => LazyLoader.Load(this, ref _logusumodifico);
            set => _logusumodifico = value;
        }
        private usuario _logusumodifico;

        public virtual usuario responsable
        {
            get => LazyLoader.Load(this, ref _responsable);
            set => _responsable = value;
        }
        private usuario _responsable;

        #endregion

        public crmentidad()
        {
            // This is assigned through the setter, which stores the field directly, so Load is not
            // called during construction even when a delegate is passed to the other constructor.
            crmactivirelscrment = new HashSet<crmactivirel>();
        }

        public crmentidad(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
