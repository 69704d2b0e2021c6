/*
 * Holds one procenegocio record (id, codigo, nombre and empresaID) as a bindable object. The
 * clasifidocs collection starts empty, and every read goes through LazyLoader.Load with its
 * backing field passed by ref. The empresa reference is loaded only when
 * ShoudLoadNavigationProperty accepts the cached empresa's id and empresaID.
 */
namespace ERP.Entities
{
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
    public class procenegocio : Fennetix.Common.Core.BindableBase
    {
        public procenegocio()
        {
            clasifidocs = new HashSet<clasifidoc>();
        }

        /// <summary>
        /// Calls this() first, so clasifidocs exists before LazyLoader is stored. Without this
        /// constructor, LazyLoader stays null.
        /// </summary>
        public procenegocio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        private string _codigo;
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private ICollection<clasifidoc> _clasifidocs;
    
        /// <summary>
        /// The setter replaces the whole collection without notification, discarding the HashSet
        /// created by the constructor.
        /// </summary>
        public virtual ICollection<clasifidoc> clasifidocs
        {
            get { return LazyLoader.Load(this, ref _clasifidocs); }
            set { _clasifidocs = value; }
        
        }
    
        private empresa _empresa;
    
        public virtual empresa empresa
        {
            get
            {
            
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                return _empresa;
            }
            set {  _empresa = value; }
        }
    
    }
}
