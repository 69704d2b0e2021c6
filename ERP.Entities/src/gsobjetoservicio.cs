/*
 * Describes a service object with a code, description, group and linked article, and reaches the
 * order lines, repair lines and relations that refer to it. The parameterless constructor starts
 * those three collections as empty HashSets, and the loader constructor also runs it through
 * this(). Collection getters always go through LazyLoader.Load. Reference getters first ask
 * ShoudLoadNavigationProperty whether to load, passing the held object's key and the matching
 * column.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gsobjetoservicio : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _descripcion;
        private long _grupoobjetoservicioID;
        private string _articuloID;
        /// <summary>
        /// This date is non-nullable, so a new instance holds DateTime.MinValue until it is set,
        /// unlike the nullable dates on repair lines.
        /// </summary>
        private DateTime _fechacreacion;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private ICollection<gsrelacionobjetoservicio> _gsrelacionobjetoservicios;
        private articulo _articulo;
        private empresa _empresa;
        private gsgrupoobjetoservicio _gsgrupoobjetoservicio;
    
        public gsobjetoservicio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Starting the sets here means a new object exposes empty, non-null collections before any
        /// load. The setters can still replace them with another ICollection.
        /// </summary>
        public gsobjetoservicio()
        {
            _gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
            _gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
            _gsrelacionobjetoservicios = new HashSet<gsrelacionobjetoservicio>();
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
        /// Stored as given; no uniqueness or format check happens in this class.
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

        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged(nameof(descripcion));
            }
        }

        public long grupoobjetoservicioID
        {
            get { return _grupoobjetoservicioID; }
            set
            {
                _grupoobjetoservicioID = value;
                OnPropertyChanged(nameof(grupoobjetoservicioID));
            }
        }

        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            }
        }

        public DateTime fechacreacion
        {
            get { return _fechacreacion; }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged(nameof(fechacreacion));
            }
        }

        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            // Collection getters skip ShoudLoadNavigationProperty and hand the field by ref to
            // Load on every read.
            get => LazyLoader.Load(this, ref _gsitpedidoservicios, nameof(gsitpedidoservicios));
            set => _gsitpedidoservicios = value;
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios, nameof(gsitreparapedidoservicios));
            set => _gsitreparapedidoservicios = value;
        }

        public virtual ICollection<gsrelacionobjetoservicio> gsrelacionobjetoservicios
        {
            get => LazyLoader.Load(this, ref _gsrelacionobjetoservicios, nameof(gsrelacionobjetoservicios));
            set => _gsrelacionobjetoservicios = value;
        }

        public virtual articulo articulo
        {
            // The article is matched on the held object's codigo against the string articuloID,
            // not on an id as the other references are.
            get => ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo, nameof(articulo)) : _articulo;
            set => _articulo = value;
        }

        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }

        public virtual gsgrupoobjetoservicio gsgrupoobjetoservicio
        {
            // grupoobjetoservicioID is a non-nullable long, so a group that was never set passes 0
            // as the key.
            get => ShoudLoadNavigationProperty(_gsgrupoobjetoservicio?.id, grupoobjetoservicioID) ? LazyLoader.Load(this, ref _gsgrupoobjetoservicio, nameof(gsgrupoobjetoservicio)) : _gsgrupoobjetoservicio;
            set => _gsgrupoobjetoservicio = value;
        }
    }
}
