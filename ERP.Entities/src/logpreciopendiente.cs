/*
 * Holds one pending price change as a bindable entity. It carries the decimal figures
 * costoaplicado, precionuevo, putilauto and preciomivanuevo, and the flags confirmado, restric and
 * aplazado. It also records the article, presentation, price list, price and document it relates
 * to. Every scalar property writes its field and then raises OnPropertyChanged with its own name.
 * Only empresa is a navigation property, loaded through LazyLoader.Load. The other related ids are
 * plain values with no loader behind them.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logpreciopendiente : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        private System.DateTime _fechahora;
        private Nullable<int> _precioID;
        /// <summary>
        /// precioID and documentID are nullable ints, so either link can be absent.
        /// </summary>
        private Nullable<int> _documentID;
        private decimal _costoaplicado;
        private decimal _precionuevo;
        /// <summary>
        /// A three-state bool?. Null, true and false are all distinct, so checks must treat null
        /// separately from false.
        /// </summary>
        private Nullable<bool> _confirmado;
        private bool _restric;
        private decimal _putilauto;
        private decimal _preciomivanuevo;
        private int _empresaID;
        private string _articuloID;
        private Nullable<int> _presentacionID;
        /// <summary>
        /// Stored as a string key; this entity has no listprecio reference to load from it.
        /// </summary>
        private string _listprecioID;
        /// <summary>
        /// aplazado and restric are non-nullable bools that read false until set, unlike
        /// confirmado.
        /// </summary>
        private bool _aplazado;
        /// <summary>
        /// numimpre starts at 0, and fechaimpre stays null until a print date is assigned.
        /// </summary>
        private int _numimpre;
        private Nullable<System.DateTime> _fechaimpre;

        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logpreciopendiente(Action<object, string> lazyLoader) : this()
        {
            // Set after this() runs, so an instance built with the parameterless constructor has a
            // null loader.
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

        public System.DateTime fechahora { get => _fechahora;
            set {
                _fechahora = value;
                OnPropertyChanged(nameof(fechahora));
            } 
        }

        public Nullable<int> precioID { get => _precioID;
            set {
                _precioID = value;
                OnPropertyChanged(nameof(precioID));
            } 
        }

        public Nullable<int> documentID { get => _documentID;
            set {
                _documentID = value;
                OnPropertyChanged(nameof(documentID));
            } 
        }

        public decimal costoaplicado { get => _costoaplicado;
            set {
                _costoaplicado = value;
                OnPropertyChanged(nameof(costoaplicado));
            } 
        }

        public decimal precionuevo { get => _precionuevo;
            set {
                _precionuevo = value;
                OnPropertyChanged(nameof(precionuevo));
            } 
        }

        public Nullable<bool> confirmado { get => _confirmado;
            set {
                _confirmado = value;
                OnPropertyChanged(nameof(confirmado));
            } 
        }

        public bool restric { get => _restric;
            set {
                _restric = value;
                OnPropertyChanged(nameof(restric));
            } 
        }

        public decimal putilauto { get => _putilauto;
            set {
                _putilauto = value;
                OnPropertyChanged(nameof(putilauto));
            } 
        }

        public decimal preciomivanuevo { get => _preciomivanuevo;
            set {
                _preciomivanuevo = value;
                OnPropertyChanged(nameof(preciomivanuevo));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        public string articuloID { get => _articuloID;
            set {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            } 
        }

        public Nullable<int> presentacionID { get => _presentacionID;
            set {
                _presentacionID = value;
                OnPropertyChanged(nameof(presentacionID));
            } 
        }

        public string listprecioID { get => _listprecioID;
            set {
                _listprecioID = value;
                OnPropertyChanged(nameof(listprecioID));
            } 
        }

        public bool aplazado { get => _aplazado;
            set {
                _aplazado = value;
                OnPropertyChanged(nameof(aplazado));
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

        /// <summary>
        /// Passes the held company's id and empresaID to Load. The setter only replaces the field
        /// and raises no notification.
        /// </summary>
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        public logpreciopendiente()
        {
        }

    }

}
