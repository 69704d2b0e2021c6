/*
 * Defines a bindable entity that links two conceptonomina records, each with its own foreign key
 * and a flag; setters raise OnPropertyChanged, and each reference is lazily loaded only when its
 * key check passes.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public  class conceptosporausentismo : BindableBase
    {
        private int _id;
        private string _conceptoausentismoID;
        private string _conceptoID;
        private bool _solotiempo;
        /// <summary>
        /// Two backing fields of the same type; each is loaded by ref through its own property, so
        /// loading one does not fill the other.
        /// </summary>
        private conceptonomina _concepto;
        private conceptonomina _conceptoausentismo;
    
        public conceptosporausentismo(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public string conceptoausentismoID
        {
            get { return _conceptoausentismoID; }
            set { _conceptoausentismoID = value; OnPropertyChanged("conceptoausentismoID"); }
        }
        public string conceptoID
        {
            get { return _conceptoID; }
            set { _conceptoID = value; OnPropertyChanged("conceptoID"); }
        }
        public bool solotiempo
        {
            get { return _solotiempo; }
            set { _solotiempo = value; OnPropertyChanged("solotiempo"); }
        }
    
        public virtual conceptonomina concepto
        {
            // Pairs the cached codigo with conceptoID; nothing cached gives (null, conceptoID).
            get { return ShoudLoadNavigationProperty(_concepto?.codigo, conceptoID) ? LazyLoader.Load(this, ref _concepto) : _concepto; }
            set { _concepto = value; }
        }
        public virtual conceptonomina conceptoausentismo
        {
            // Same check, keyed by conceptoausentismoID instead of conceptoID.
            get { return ShoudLoadNavigationProperty(_conceptoausentismo?.codigo, conceptoausentismoID) ? LazyLoader.Load(this, ref _conceptoausentismo) : _conceptoausentismo; }
            set { _conceptoausentismo = value; }
        }
    
        public conceptosporausentismo()
        {
        }
    }
}
