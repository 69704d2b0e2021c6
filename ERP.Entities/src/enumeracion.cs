/*
 * Holds one lookup-table row as a bindable entity: an int id, an optional int idenum, a text
 * idtexto, a type string tipoenum and a description. Each setter stores the new value and then
 * calls OnPropertyChanged with the property's name. There are no navigation properties to load.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class enumeracion : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor first, then stores the lazy-load delegate.
        /// </summary>
        public enumeracion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                // Notification is raised on every assignment, even when the new value equals the
                // old one, because nothing compares the two before the call.
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private Nullable<int> _idenum;
        public Nullable<int> idenum
        {
            get { return _idenum; }
            set
            {
                _idenum = value;
                OnPropertyChanged("idenum");
            }
        }

        private string _idtexto;
        public string idtexto
        {
            get { return _idtexto; }
            set
            {
                _idtexto = value;
                OnPropertyChanged("idtexto");
            }
        }

        private string _tipoenum;
        public string tipoenum
        {
            get { return _tipoenum; }
            set
            {
                _tipoenum = value;
                OnPropertyChanged("tipoenum");
            }
        }

        private string _descripcion;
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }

        public enumeracion()
        {
        }
    }
}
