/*
 * Stores a named label design for one empresa: nombre, the diseno text and the owning empresaID,
 * with no id property of its own. Setters store and notify by name. The empresa getter returns the
 * cached object unless ShoudLoadNavigationProperty, given the cached id and empresaID, calls for
 * loading through the delegate.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class etiquetabar : BindableBase
    {
        public etiquetabar(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private string _diseno;
        public string diseno
        {
            get { return _diseno; }
            set
            {
                _diseno = value;
                OnPropertyChanged("diseno");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            // The navigation name string passed to Load must match the property name, because
            // renaming the property does not update the string.
            get { if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa; return LazyLoader.Load(this, ref _empresa, "empresa"); }
            set { _empresa = value; }
        }

        public etiquetabar()
        {
        }
    }
}
