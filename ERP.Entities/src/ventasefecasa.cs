/*
 * Holds per-seller figures for one casa value and one company: cuota and venta amounts, client and
 * effective counts, a tipo and a group key, all bindable, plus the company navigation loaded on
 * demand. Scalar setters store and then notify under the property name, while the navigation
 * setter only stores the field.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class ventasefecasa : BindableBase
    {
        public ventasefecasa(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        private string _vendedorID;
        private string _casa;
        /// <summary>
        /// cuota and venta are non-nullable decimals defaulting to 0; any ratio computed from them,
        /// such as venta / cuota, throws DivideByZeroException when cuota is still 0.
        /// </summary>
        private decimal _cuota;
        private decimal _venta;
        /// <summary>
        /// Plain ints with default 0; nothing here keeps efectivos no larger than clientes.
        /// </summary>
        private int _clientes;
        private int _efectivos;
        private int _empresaID;
        private string _tipo;
        /// <summary>
        /// A string key, while empresaID is an int, so the two are compared and joined in different
        /// ways.
        /// </summary>
        private string _grupoID;
        private empresa _empresa;

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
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

        public string casa
        {
            get { return _casa; }
            set
            {
                _casa = value;
                OnPropertyChanged("casa");
            }
        }

        public decimal cuota
        {
            get { return _cuota; }
            set
            {
                _cuota = value;
                OnPropertyChanged("cuota");
            }
        }

        public decimal venta
        {
            get { return _venta; }
            set
            {
                _venta = value;
                OnPropertyChanged("venta");
            }
        }

        public int clientes
        {
            get { return _clientes; }
            set
            {
                _clientes = value;
                OnPropertyChanged("clientes");
            }
        }

        public int efectivos
        {
            get { return _efectivos; }
            set
            {
                _efectivos = value;
                OnPropertyChanged("efectivos");
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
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

        public string grupoID
        {
            get { return _grupoID; }
            set
            {
                _grupoID = value;
                OnPropertyChanged("grupoID");
            }
        }

        public virtual empresa empresa
        {
            // Compares the cached company's id, or null before anything is cached, with empresaID
            // to produce the third argument passed to Load.
            get => LazyLoader.Load(this, ref _empresa, ShoudLoadNavigationProperty(_empresa?.id, empresaID));
            set => _empresa = value;
        }

        public ventasefecasa()
        {
        }
    }
}
