/*
 * Links a service object to a serial number, a table number with a key string, and an optional
 * inventory dimension; order lines and repair lines refer to such a link. It follows the shared
 * entity shape used by the other types here. Scalar setters call OnPropertyChanged, collections
 * start empty and are read through LazyLoader.Load, and reference getters are gated by
 * ShoudLoadNavigationProperty.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gsrelacionobjetoservicio : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _serie;
        private long _objetoservicioID;
        /// <summary>
        /// tablarela and llaverela are plain values with no reference property. Nothing in this
        /// class turns them into a loaded record.
        /// </summary>
        private int _tablarela;
        private string _llaverela;
        /// <summary>
        /// This key is nullable, so a relation can exist without an inventory dimension; the
        /// inventdim getter then passes null as the key.
        /// </summary>
        private long? _inventdimID;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
        private gsobjetoservicio _gsobjetoservicio;
        private inventdim _inventdim;
    
        public gsrelacionobjetoservicio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Both child sets start empty, so a new relation exposes non-null collections before any
        /// load.
        /// </summary>
        public gsrelacionobjetoservicio()
        {
            _gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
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

        public string serie
        {
            get { return _serie; }
            set
            {
                _serie = value;
                OnPropertyChanged(nameof(serie));
            }
        }

        public long objetoservicioID
        {
            get { return _objetoservicioID; }
            set
            {
                _objetoservicioID = value;
                OnPropertyChanged(nameof(objetoservicioID));
            }
        }

        public int tablarela
        {
            get { return _tablarela; }
            set
            {
                _tablarela = value;
                OnPropertyChanged(nameof(tablarela));
            }
        }

        public string llaverela
        {
            get { return _llaverela; }
            set
            {
                _llaverela = value;
                OnPropertyChanged(nameof(llaverela));
            }
        }

        public long? inventdimID
        {
            get { return _inventdimID; }
            set
            {
                _inventdimID = value;
                OnPropertyChanged(nameof(inventdimID));
            }
        }

        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitpedidoservicios, nameof(gsitpedidoservicios));
            set => _gsitpedidoservicios = value;
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios, nameof(gsitreparapedidoservicios));
            set => _gsitreparapedidoservicios = value;
        }

        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }

        public virtual gsobjetoservicio gsobjetoservicio
        {
            // objetoservicioID is non-nullable, so a relation whose key was never set passes 0 to
            // the check.
            get => ShoudLoadNavigationProperty(_gsobjetoservicio?.id, objetoservicioID) ? LazyLoader.Load(this, ref _gsobjetoservicio, nameof(gsobjetoservicio)) : _gsobjetoservicio;
            set => _gsobjetoservicio = value;
        }

        public virtual inventdim inventdim
        {
            // The held dimension's id and the nullable inventdimID go to the check. After
            // inventdimID is cleared, the held object stays in the field unless something assigns
            // over it.
            get => ShoudLoadNavigationProperty(_inventdim?.id, inventdimID) ? LazyLoader.Load(this, ref _inventdim, nameof(inventdim)) : _inventdim;
            set => _inventdim = value;
        }
    }
}
