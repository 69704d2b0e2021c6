/*
 * Holds a service task with a code and description per company, and reaches the order lines that
 * use it. Unlike the repair-side catalogues, it links to gsitpedidoservicio rather than to repair
 * lines.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gstareaservicio : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _descripcion;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private empresa _empresa;
    
        public gstareaservicio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Starts the order-line set empty, so a new task exposes a non-null collection before any
        /// load.
        /// </summary>
        public gstareaservicio()
        {
            _gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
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

        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged(nameof(descripcion));
            }
        }

        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            // Every read goes through Load with the field passed by ref, and assigning through the
            // setter replaces the set outright.
            get => LazyLoader.Load(this, ref _gsitpedidoservicios, nameof(gsitpedidoservicios));
            set => _gsitpedidoservicios = value;
        }

        public virtual empresa empresa
        {
            // Calls Load only when ShoudLoadNavigationProperty, given the held company's id and
            // empresaID, returns true. Otherwise it returns the stored reference, which may be
            // null.
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }
    }
}
