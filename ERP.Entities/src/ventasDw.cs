/*
 * Holds one sales detail row as flat bindable values: a date, client, article and seller keys,
 * quantity and value, plus two document type and number pairs. The injected delegate is stored,
 * but the class defines no navigation properties, so every key is only a string and related
 * records must be looked up elsewhere.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class ventasDw : BindableBase
    {
        public ventasDw(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// long rather than int, unlike the other entities in this namespace, so code that copies
        /// this id must not narrow it to int.
        /// </summary>
        private long _id;
        /// <summary>
        /// Not nullable, so an unset date reads DateTime.MinValue instead of null; a filter on that
        /// value would pick up rows that were never given a date.
        /// </summary>
        private DateTime _fecha;
        private string _clienteID;
        private string _articuloID;
        private string _vendedorID;
        /// <summary>
        /// cantidad and valor are non-nullable decimals that default to 0, so a missing amount and
        /// a real zero look the same.
        /// </summary>
        private decimal _cantidad;
        private decimal _valor;
        /// <summary>
        /// tipo and numero name this row's document, while tipoped and numeroped hold a second
        /// pair; the class does not check that either pair is filled or consistent.
        /// </summary>
        private string _tipo;
        private string _numero;
        private string _tipoped;
        private string _numeroped;
        private string _clase;

        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }

        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        public decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }

        public decimal valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }

        public string tipoped
        {
            get { return _tipoped; }
            set
            {
                _tipoped = value;
                OnPropertyChanged("tipoped");
            }
        }

        public string numeroped
        {
            get { return _numeroped; }
            set
            {
                _numeroped = value;
                OnPropertyChanged("numeroped");
            }
        }

        public string clase
        {
            get { return _clase; }
            set
            {
                _clase = value;
                OnPropertyChanged("clase");
            }
        }

        /// <summary>
        /// Empty body, so strings start null, decimals 0 and fecha DateTime.MinValue.
        /// </summary>
        public ventasDw()
        {
        }
    }
}
