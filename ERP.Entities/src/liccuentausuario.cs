/*
 * Entity with five scalar columns, a collection of licrecurso and one related tercero. Scalar
 * setters store the value and then call OnPropertyChanged with the property name. The collection
 * getter always goes through the Load extension with the constructor's delegate, while the tercero
 * getter first asks ShoudLoadNavigationProperty, given the cached id and terceroID, whether to
 * load. The parameterless constructor starts the collection as an empty HashSet.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class liccuentausuario : BindableBase
    {
        private int _id;
        private string _email;
        private string _pwd;
        private string _descripcion;
        private string _terceroID;
        private ICollection<licrecurso> _licrecursos;
        private tercero _tercero;
    
        /// <summary>
        /// Chains to the parameterless constructor, so licrecursos is already an empty set when the
        /// delegate is stored.
        /// </summary>
        public liccuentausuario(Action<object, string> lazyLoader) : this()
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
    
        public string email
        {
            get { return _email; }
            set 
            {
                _email = value;
                OnPropertyChanged("email");
            }
        }
    
        /// <summary>
        /// A plain string like the others; the setter stores it unchanged and raises the same
        /// notification.
        /// </summary>
        public string pwd
        {
            get { return _pwd; }
            set 
            {
                _pwd = value;
                OnPropertyChanged("pwd");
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
    
        public string terceroID
        {
            get { return _terceroID; }
            set 
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }

        public virtual ICollection<licrecurso> licrecursos
        {
            // Calls Load on every read with the field by reference; no key comparison comes first.
            get { return LazyLoader.Load(this, ref _licrecursos); }
            set
            {
                _licrecursos = value;
            }
        }
    
        public virtual tercero tercero
        {
            // Compares the cached tercero's id with the string terceroID and loads only when
            // ShoudLoadNavigationProperty returns true.
            get { return ShoudLoadNavigationProperty(_tercero?.id, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set
            {
               _tercero = value;
            }
        }

        public liccuentausuario()
        {
            // Uses the setter, which only assigns the field and raises no notification.
            this.licrecursos = new HashSet<licrecurso>();
        }
    }
}
