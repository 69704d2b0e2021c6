/*
 * Represents a symptom entry that belongs to a company and a symptom area, and reaches the repair
 * lines that cite it. The parameterless constructor starts that set empty. The loader constructor
 * runs it first and then stores the delegate, which every reference and collection getter passes
 * to LazyLoader.Load.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gssintoma : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// This key is non-nullable here, while repair lines hold their own nullable areasintomaID
        /// next to sintomaID. Nothing in this class keeps the two in step.
        /// </summary>
        private long _areasintomaID;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
        private gsareasintoma _gsareasintoma;
    
        /// <summary>
        /// Chained to this(), so the set exists before the loader is stored.
        /// </summary>
        public gssintoma(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public gssintoma()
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

        public long areasintomaID
        {
            get { return _areasintomaID; }
            set
            {
                _areasintomaID = value;
                OnPropertyChanged(nameof(areasintomaID));
            }
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            // Collections have no key check, so every read goes to Load.
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios, nameof(gsitreparapedidoservicios));
            set => _gsitreparapedidoservicios = value;
        }

        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }

        public virtual gsareasintoma gsareasintoma
        {
            // The held area's id is compared with areasintomaID. If the key was never set, the
            // check still runs, with 0 as the key rather than null.
            get => ShoudLoadNavigationProperty(_gsareasintoma?.id, areasintomaID) ? LazyLoader.Load(this, ref _gsareasintoma, nameof(gsareasintoma)) : _gsareasintoma;
            set => _gsareasintoma = value;
        }
    }
}
