/*
 * Holds a bindable record with an int key, a name and an empresaID. Its collection navigation is
 * always resolved through LazyLoader.Load, and its empresa navigation is loaded only when
 * ShoudLoadNavigationProperty, given the cached empresa's id and empresaID, asks for it.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
namespace ERP.Entities
{
    public class unegocio : BindableBase
    {
        private int _id;
        private string _nombre;
        private int _empresaID;
        private ICollection<itunegocio> _itunegocios;
        private empresa _empresa;
    
        public unegocio()
        {
            // Seeds the collection with an empty HashSet through the setter, before the second
            // constructor stores any loader.
            itunegocios = new HashSet<itunegocio>();
        }
    
        public unegocio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public virtual ICollection<itunegocio> itunegocios
        {
            get
            {
                return LazyLoader.Load(this, ref _itunegocios, "itunegocios");
            }
            set
            {
                _itunegocios = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                // Writes the field only; empresaID and change notifications are left untouched.
                _empresa = value;
            }
        }
    }
}
