/*
 * Defines a bindable entity with an Id, two class numbers and a detail text, linked to one
 * conceptonomina that is read through the same guarded lazy-load pattern as the other entities.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public  class conceptoretecod : BindableBase
    {
        private int _Id;
        private int _claseid;
        private Nullable<int> _subclaseid;
        private string _conceptonominaID;
        private string _detalle;
        private conceptonomina _conceptonomina;
    
        public conceptoretecod(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged("Id"); }
        }
        public int claseid
        {
            get { return _claseid; }
            set { _claseid = value; OnPropertyChanged("claseid"); }
        }
        public Nullable<int> subclaseid
        {
            get { return _subclaseid; }
            set { _subclaseid = value; OnPropertyChanged("subclaseid"); }
        }
        public string conceptonominaID
        {
            get { return _conceptonominaID; }
            set { _conceptonominaID = value; OnPropertyChanged("conceptonominaID"); }
        }
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged("detalle"); }
        }
    
        /// <summary>
        /// The cached entity's codigo is compared with conceptonominaID through
        /// ShoudLoadNavigationProperty; if it returns false the cached field, null or not, is
        /// returned without a call to LazyLoader.
        /// </summary>
        public virtual conceptonomina conceptonomina
        {
            get { return ShoudLoadNavigationProperty(_conceptonomina?.codigo, conceptonominaID) ? LazyLoader.Load(this, ref _conceptonomina) : _conceptonomina; }
            set { _conceptonomina = value; }
        }
    
        public conceptoretecod()
        {
        }
    }
}
