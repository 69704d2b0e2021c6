/*
 * Holds a named catalog value for a coddian entry within a company and an optional format, valid
 * over a fechadesde to fechahasta range, with a child collection of coddianvalor rows. Scalar
 * setters store the value and notify. The collection getter always routes through LazyLoader.Load.
 * The three reference getters compare the cached object's id with coddianID, empresaID or
 * formatoID before deciding to load. The parameterless constructor seeds the collection with an
 * empty HashSet, and the loader-taking constructor runs it first.
 */
using System;
using System.Collections.Generic;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class coddiancatalogonombrevalor : BindableBase  
    {
        private int _id;
        private string _codigo;
        private int _coddianID;
        private int _empresaID;
        private int? _formatoID;
        private string _grupo;
        private string _nombre;
        private DateTime _fechadesde;
        private DateTime _fechahasta;
        private ICollection<coddianvalor> _coddianvalores;
        private coddian _coddian;
        private empresa _empresa;
        private formatodian _formatodian;
    
        public coddiancatalogonombrevalor(Action<object, string> lazyLoader)
            : this()
        {
            // Stored after the chained constructor has already created the empty collection.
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
    
        /// <summary>
        /// A non-nullable key to the parent coddian. The coddian getter compares it with the cached
        /// parent's id.
        /// </summary>
        public int coddianID
        {
            get
            {
                return _coddianID;
            }
            set
            {
                _coddianID = value;
                OnPropertyChanged("coddianID");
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
    
        /// <summary>
        /// Nullable. When it is null, the formatodian getter passes a null foreign key to its
        /// check.
        /// </summary>
        public int? formatoID
        {
            get
            {
                return _formatoID;
            }
            set
            {
                _formatoID = value;
                OnPropertyChanged("formatoID");
            }
        }
    
        public string grupo
        {
            get
            {
                return _grupo;
            }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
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
    
        /// <summary>
        /// Non-nullable, so an unset date holds DateTime's default value. Nothing in this class
        /// relates it to fechahasta.
        /// </summary>
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
    
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }

        public virtual ICollection<coddianvalor> coddianvalores
        {
            // Calls Load on every read with no key check. Assigning replaces the set without a
            // change notification.
            get { return LazyLoader.Load(this, ref _coddianvalores); }
            set { _coddianvalores = value; }
        }
    
        public virtual coddian coddian
        {
            // Passes the cached coddian's id, or null when nothing is cached, with coddianID. When
            // the check is true the getter loads through LazyLoader; otherwise it returns the
            // cached field.
            get { return ShoudLoadNavigationProperty(_coddian?.id, coddianID) ? LazyLoader.Load(this, ref _coddian) : _coddian; }
            set { _coddian = value; }
        }
    
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public virtual formatodian formatodian
        {
            // Same decision, using the nullable formatoID as the foreign key.
            get { return ShoudLoadNavigationProperty(_formatodian?.id, formatoID) ? LazyLoader.Load(this, ref _formatodian) : _formatodian; }
            set { _formatodian = value; }
        }

        /// <summary>
        /// The setter only writes the field, so the empty set exists before LazyLoader is assigned.
        /// </summary>
        public coddiancatalogonombrevalor()
        {
            coddianvalores = new HashSet<coddianvalor>();
        }
    }
}
