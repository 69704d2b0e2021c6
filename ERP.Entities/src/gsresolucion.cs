/*
 * Defines a resolution catalogue entry with a code and name per company. It reaches the repair
 * lines that use it through a collection that the parameterless constructor starts empty and the
 * getter reads through LazyLoader.Load.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gsresolucion : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
    
        public gsresolucion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public gsresolucion()
        {
            _gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
        }
    
        private Action<object, string> LazyLoader { get; set; }

        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }

        /// <summary>
        /// codigo and nombre are stored as given; neither is checked for null or length.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            // Read through Load on every access with the field passed by ref, so Load can replace
            // the empty set the constructor created.
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios, nameof(gsitreparapedidoservicios));
            set => _gsitreparapedidoservicios = value;
        }

        public virtual empresa empresa
        {
            // The company is matched on the int empresaID against the held company's id before any
            // load.
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }
    }
}
