/*
 * Represents a named template that groups favrecurrplantilladetalle lines and is referenced by
 * favrecurrconfigprogramacion records. Both collections start as empty HashSet instances and are
 * read through the lazy-load delegate on every access. id and nombre notify on change.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class favrecurrplantilla : BindableBase
    {
        public favrecurrplantilla(Action<object, string> lazyLoader) : this()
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
                _id = value;
                OnPropertyChanged("id");
            }
        }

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

        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones;
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones
        {
            get { return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones, "favrecurrconfigprogramaciones"); }
            set { _favrecurrconfigprogramaciones = value; }
        }

        private ICollection<favrecurrplantilladetalle> _favrecurrplantilladetalles;
        public virtual ICollection<favrecurrplantilladetalle> favrecurrplantilladetalles
        {
            get { return LazyLoader.Load(this, ref _favrecurrplantilladetalles, "favrecurrplantilladetalles"); }
            set { _favrecurrplantilladetalles = value; }
        }

        public favrecurrplantilla()
        {
            // Both sets are assigned through the setters, which store them directly and raise no
            // notification.
            this.favrecurrconfigprogramaciones = new HashSet<favrecurrconfigprogramacion>();
            this.favrecurrplantilladetalles = new HashSet<favrecurrplantilladetalle>();
        }

        public override string ToString()
        {
            // Formats as the id, a dash and nombre: id 7 and nombre "Base" give "7 - Base", and a
            // null nombre gives "7 - ".
            return $"{this.id} - {this.nombre}";
        }
    }
}
