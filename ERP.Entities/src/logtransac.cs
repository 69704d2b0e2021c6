/*
 * Holds one transaction log header as a bindable entity. It records the user, the operation time
 * and type, the document type, number and date, third party and article ids, the machine name,
 * notes and an error flag. Each scalar property stores its field and then raises OnPropertyChanged
 * with its own name. Its detail rows sit in the logtransacits collection, which the parameterless
 * constructor seeds with an empty HashSet. The lazy-loading constructor chains to it first, so
 * both paths start with a non-null collection.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class logtransac : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// The key is a 64-bit long rather than an int.
        /// </summary>
        private long _id;
        private string _usuario;
        private DateTime _fechaoper;
        private string _tipooper;
        private string _tipo;
        private string _numero;
        /// <summary>
        /// fechaoper is always a DateTime, but fechadoc is nullable, so a log header can exist with
        /// no document date.
        /// </summary>
        private Nullable<System.DateTime> _fechadoc;
        private string _terceroID;
        private string _articuloID;
        private string _logpcname;
        private string _observa;
        private int _empresaID;
        /// <summary>
        /// A plain bool that reads false until set.
        /// </summary>
        private bool _iserror;

        private ICollection<logtransacits> _logtransacits;
        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logtransac(Action<object, string> lazyLoader) : this()
        {
            // Assigned after this() has created the collection. Without this constructor the
            // property stays null.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public long id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        public string usuario { get => _usuario;
            set {
                _usuario = value;
                OnPropertyChanged(nameof(usuario));
            } 
        }

        public DateTime fechaoper { get => _fechaoper;
            set {
                _fechaoper = value;
                OnPropertyChanged(nameof(fechaoper));
            } 
        }

        public string tipooper { get => _tipooper;
            set {
                _tipooper = value;
                OnPropertyChanged(nameof(tipooper));
            } 
        }

        public string tipo { get => _tipo;
            set {
                _tipo = value;
                OnPropertyChanged(nameof(tipo));
            } 
        }

        public string numero { get => _numero;
            set {
                _numero = value;
                OnPropertyChanged(nameof(numero));
            } 
        }

        public Nullable<System.DateTime> fechadoc { get => _fechadoc;
            set {
                _fechadoc = value;
                OnPropertyChanged(nameof(fechadoc));
            } 
        }

        public string terceroID { get => _terceroID;
            set {
                _terceroID = value;
                OnPropertyChanged(nameof(terceroID));
            } 
        }

        public string articuloID { get => _articuloID;
            set {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            } 
        }

        public string logpcname { get => _logpcname;
            set {
                _logpcname = value;
                OnPropertyChanged(nameof(logpcname));
            } 
        }

        public string observa { get => _observa;
            set {
                _observa = value;
                OnPropertyChanged(nameof(observa));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        public bool iserror { get => _iserror;
            set {
                _iserror = value;
                OnPropertyChanged(nameof(iserror));
            } 
        }

        /// <summary>
        /// The collection getter hands only the field to Load. The setter writes the field with no
        /// change notification.
        /// </summary>
        public virtual ICollection<logtransacits> logtransacits { get => LazyLoader.Load(this, ref _logtransacits); set => _logtransacits = value; }
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        public logtransac()
        {
            // Goes through the setter, so only the backing field is written and no load runs
            // during construction.
            this.logtransacits = new HashSet<logtransacits>();
        }

    }

}
