/*
 * Entity with an id, an empresa key and a name, plus a faq collection and a cached empresa. Scalar
 * setters store and then call OnPropertyChanged. The faq getter always calls the Load extension
 * with the constructor's delegate, while the empresa getter first asks ShoudLoadNavigationProperty
 * whether to load.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class licmoduloaplicacion : BindableBase
    {
        private int _id;
        private int _empresaID;
        private string _nombre;
        private ICollection<faq> _faq;
        private empresa _empresa;
    
        /// <summary>
        /// Chains to the parameterless constructor, so faq is already an empty set when the
        /// delegate is stored.
        /// </summary>
        public licmoduloaplicacion(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

    
        public int id
        {
            get { return _id; }
            set 
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set 
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public string nombre
        {
            get { return _nombre; }
            set 
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public virtual ICollection<faq> faq
        {
            // Every read calls Load with the field by reference; there is no key check.
            get { return LazyLoader.Load(this, ref _faq); }
            set
            {
                _faq = value;
            }
        }
    
        public virtual empresa empresa
        {
            // Passes the cached empresa's id, or null when none is cached, with empresaID, and
            // returns the cached object when no load is needed.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }

        public licmoduloaplicacion()
        {
            // Assigns through the setter, so no notification is raised and empresa stays null.
            this.faq = new HashSet<faq>();
        }
    }
}
