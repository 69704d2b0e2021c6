/*
 * Stores an entity with a long id, a codigo and an empresaID. It exposes three child collections
 * plus its empresa through the injected lazy loader. The parameterless constructor fills each
 * collection with an empty HashSet so they are non-null before loading. Collection getters always
 * defer to LazyLoader.Load, while the empresa getter first checks whether the cached object can be
 * returned.
 */
namespace ERP.Entities
{
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    using Fennetix.Common.Core;
    using System.ComponentModel.DataAnnotations;
    
    
    public  class inventdim : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
    
        public inventdim()
        {
            this.gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
            this.gsrelacionobjetoservicios = new HashSet<gsrelacionobjetoservicio>();
            this.inventdimcombinaciones = new HashSet<inventdimcombinacion>();
        }

        public inventdim(System.Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }
    
        /// <summary>
        /// The key is long while empresaID stays int, and inventdimcombinacion.inventdimID is also
        /// long to match.
        /// </summary>
        public long id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            // Every read goes through the loader, even right after the constructor has assigned an
            // empty set.
            get => LazyLoader.Load(this, ref _gsitpedidoservicios);
            set => _gsitpedidoservicios = value;
        }

        private ICollection<gsrelacionobjetoservicio> _gsrelacionobjetoservicios;
        public virtual ICollection<gsrelacionobjetoservicio> gsrelacionobjetoservicios
        {
            get => LazyLoader.Load(this, ref _gsrelacionobjetoservicios);
            set => _gsrelacionobjetoservicios = value;
        }

        private ICollection<inventdimcombinacion> _inventdimcombinaciones;
        /// <summary>
        /// Items point back here through inventdimcombinacion.inventdimID, which their own getter
        /// compares with this id.
        /// </summary>
        public virtual ICollection<inventdimcombinacion> inventdimcombinaciones
        {
            get => LazyLoader.Load(this, ref _inventdimcombinaciones);
            set => _inventdimcombinaciones = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            // empresa.id is read through ?., so an empty cache passes null next to empresaID.
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
    }
}
