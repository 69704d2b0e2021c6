/*
 * Records one price change event as a bindable entity. It holds before and after values for both
 * the price and the quantity, together with the event text, user, time and print tracking. Every
 * scalar property stores its field and then raises OnPropertyChanged with its own name. Two
 * references, empresa and precio, load through LazyLoader.Load. precio uses the nullable precioID,
 * so an entry need not point at a price row.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logprecio : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        /// <summary>
        /// Nullable, so an entry can exist with no linked precio, and the precio getter then passes
        /// a null foreign key.
        /// </summary>
        private Nullable<int> _precioID;
        private string _evento;
        /// <summary>
        /// nomlistprecio and nompresentacion hold names as text; this entity has no navigation
        /// property for either of them.
        /// </summary>
        private string _nomlistprecio;
        private string _nompresentacion;
        private bool _espos;
        private System.DateTime _fechahora;
        /// <summary>
        /// The previous value and previous quantity can be left null. The new ones always hold a
        /// number and read 0 if never assigned.
        /// </summary>
        private Nullable<decimal> _valoranterior;
        private decimal _valornuevo;
        private Nullable<decimal> _cantanterior;
        private decimal _cantnuevo;
        private string _articuloID;
        private int _empresaID;
        private string _usuevento;
        /// <summary>
        /// numimpre is a plain int that starts at 0, while fechaimpre stays null until a date is
        /// assigned.
        /// </summary>
        private int _numimpre;
        private Nullable<System.DateTime> _fechaimpre;

        private empresa _empresa;
        private precio _precio;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logprecio(Action<object, string> lazyLoader) : this()
        {
            // Assigned after the parameterless constructor runs. Entries created without a loader
            // keep this property null.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        public Nullable<int> precioID { get => _precioID;
            set {
                _precioID = value;
                OnPropertyChanged(nameof(precioID));
            } 
        }

        public string evento { get => _evento;
            set {
                _evento = value;
                OnPropertyChanged(nameof(evento));
            } 
        }

        public string nomlistprecio { get => _nomlistprecio;
            set {
                _nomlistprecio = value;
                OnPropertyChanged(nameof(nomlistprecio));
            } 
        }

        public string nompresentacion { get => _nompresentacion;
            set {
                _nompresentacion = value;
                OnPropertyChanged(nameof(nompresentacion));
            } 
        }

        public bool espos { get => _espos;
            set {
                _espos = value;
                OnPropertyChanged(nameof(espos));
            } 
        }

        public System.DateTime fechahora { get => _fechahora;
            set {
                _fechahora = value;
                OnPropertyChanged(nameof(fechahora));
            } 
        }

        public Nullable<decimal> valoranterior { get => _valoranterior;
            set {
                _valoranterior = value;
                OnPropertyChanged(nameof(valoranterior));
            } 
        }

        public decimal valornuevo { get => _valornuevo;
            set {
                _valornuevo = value;
                OnPropertyChanged(nameof(valornuevo));
            } 
        }

        public Nullable<decimal> cantanterior { get => _cantanterior;
            set {
                _cantanterior = value;
                OnPropertyChanged(nameof(cantanterior));
            } 
        }

        public decimal cantnuevo { get => _cantnuevo;
            set {
                _cantnuevo = value;
                OnPropertyChanged(nameof(cantnuevo));
            } 
        }

        public string articuloID { get => _articuloID;
            set {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        public string usuevento { get => _usuevento;
            set {
                _usuevento = value;
                OnPropertyChanged(nameof(usuevento));
            } 
        }

        public int numimpre { get => _numimpre;
            set {
                _numimpre = value;
                OnPropertyChanged(nameof(numimpre));
            } 
        }

        public Nullable<System.DateTime> fechaimpre { get => _fechaimpre;
            set {
                _fechaimpre = value;
                OnPropertyChanged(nameof(fechaimpre));
            } 
        }

        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }
        /// <summary>
        /// Passes Load the held price's id and the nullable precioID. When precioID is null, the
        /// foreign-key argument is null too.
        /// </summary>
        public virtual precio precio { get => LazyLoader.Load(this, ref _precio, _precio?.id, precioID); set => _precio = value; }

        public logprecio()
        {
        }

    }

}
