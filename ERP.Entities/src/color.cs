/*
 * Stores a codigo and nombre for one company, with change notifications on every scalar setter and
 * an empresa navigation resolved on demand. The empresa getter compares the cached company's id
 * with empresaID and either calls LazyLoader.Load or returns the cached field. Only the
 * constructor that takes the delegate sets LazyLoader.
 */
using System;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class color : BindableBase  
    {
        private int _id;
        private string _codigo;
        private string _nombre;
        private int _empresaID;
        private empresa _empresa;
    
        public color(Action<object, string> lazyLoader)
            : this()
        {
            // Stored after the chained parameterless constructor, which does nothing.
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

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
    
        public string codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
    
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

        public virtual empresa empresa
        {
            // Passes the cached company's id, or null when nothing is cached, with empresaID. When
            // the check holds the getter loads through LazyLoader; otherwise it returns the field
            // as cached.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Leaves LazyLoader null, and there are no collections to seed.
        /// </summary>
        public color()
        {
        }
    }
}
