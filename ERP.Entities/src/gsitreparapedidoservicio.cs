/*
 * Holds one repair line of a service order as a bindable record: scalar columns that announce
 * changes, plus references to the order, the service object and its relation, the diagnosis,
 * symptom, condition and stage catalogues, the resolution, the company and a third party. Each
 * scalar setter stores the value and then calls OnPropertyChanged with the property name. Each
 * reference getter passes ShoudLoadNavigationProperty the id of the object it holds and the
 * matching key column. Only when that check returns true does the getter hand its backing field by
 * ref to LazyLoader.Load; otherwise it returns the field as it is.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    /// <summary>
    /// Unlike the other service-order types here, it starts no collections in its constructor,
    /// since it holds only references and no child sets.
    /// </summary>
    public class gsitreparapedidoservicio : BindableBase
    {
        private long _id;
        private int _empresaID;
        private long _pedidoservicioID;
        /// <summary>
        /// A null in a nullable key means the line has no such link, and the matching getter passes
        /// that null to ShoudLoadNavigationProperty as the key.
        /// </summary>
        private long? _idexterno;
        private int _orden;
        private long _relacionobjetoservicioID;
        private long _objetoservicioID;
        private long? _etapareparacionID;
        private long? _areadiagnosticoID;
        private long? _diagnosticoID;
        private long? _sintomaID;
        private long? _areasintomaID;
        private long? _condicionID;
        private string _descripcion;
        private long? _resolucionID;
        /// <summary>
        /// This string key is what the tercero getter compares with the held third party's id; it
        /// is not a numeric column like the other keys.
        /// </summary>
        private string _trabajadorID;
        private DateTime? _fechacreacion;
        private DateTime? _fechafinalizacion;
        /// <summary>
        /// These reference fields stay null until they are assigned or filled through the ref
        /// passed to LazyLoader.Load. A getter returns the field unchanged when no load is chosen.
        /// </summary>
        private empresa _empresa;
        private gsareadiagnostico _gsareadiagnostico;
        private gsareasintoma _gsareasintoma;
        private gscondicion _gscondicion;
        private gsdiagnostico _gsdiagnostico;
        private gsetapareparacion _gsetapareparacion;
        private gsobjetoservicio _gsobjetoservicio;
        private gspedidoservicio _gspedidoservicio;
        private gsrelacionobjetoservicio _gsrelacionobjetoservicio;
        private gsresolucion _gsresolucion;
        private gssintoma _gssintoma;
        private tercero _tercero;
    
        /// <summary>
        /// Runs the parameterless constructor through this() first, then keeps the loader delegate,
        /// which is typed to take an object and a string.
        /// </summary>
        public gsitreparapedidoservicio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Leaves LazyLoader unset; only the other constructor supplies it.
        /// </summary>
        public gsitreparapedidoservicio()
        {
        }
    
        /// <summary>
        /// It is private, so only the constructor sets it, and every reference getter passes it to
        /// the Load extension.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                // OnPropertyChanged is called on every set, and nothing here checks whether the
                // value is unchanged.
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

        public long pedidoservicioID
        {
            get { return _pedidoservicioID; }
            set
            {
                _pedidoservicioID = value;
                OnPropertyChanged(nameof(pedidoservicioID));
            }
        }

        public long? idexterno
        {
            get { return _idexterno; }
            set
            {
                _idexterno = value;
                OnPropertyChanged(nameof(idexterno));
            }
        }

        /// <summary>
        /// The position of the line; no range is enforced here, so any int, including negative
        /// values, is stored.
        /// </summary>
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged(nameof(orden));
            }
        }

        public long relacionobjetoservicioID
        {
            get { return _relacionobjetoservicioID; }
            set
            {
                _relacionobjetoservicioID = value;
                OnPropertyChanged(nameof(relacionobjetoservicioID));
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

        public long? etapareparacionID
        {
            get { return _etapareparacionID; }
            set
            {
                _etapareparacionID = value;
                OnPropertyChanged(nameof(etapareparacionID));
            }
        }

        public long? areadiagnosticoID
        {
            get { return _areadiagnosticoID; }
            set
            {
                _areadiagnosticoID = value;
                OnPropertyChanged(nameof(areadiagnosticoID));
            }
        }

        public long? diagnosticoID
        {
            get { return _diagnosticoID; }
            set
            {
                _diagnosticoID = value;
                OnPropertyChanged(nameof(diagnosticoID));
            }
        }

        public long? sintomaID
        {
            get { return _sintomaID; }
            set
            {
                _sintomaID = value;
                OnPropertyChanged(nameof(sintomaID));
            }
        }

        public long? areasintomaID
        {
            get { return _areasintomaID; }
            set
            {
                _areasintomaID = value;
                OnPropertyChanged(nameof(areasintomaID));
            }
        }

        public long? condicionID
        {
            get { return _condicionID; }
            set
            {
                _condicionID = value;
                OnPropertyChanged(nameof(condicionID));
            }
        }

        /// <summary>
        /// Free text, stored as given; null and empty strings are not told apart here.
        /// </summary>
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged(nameof(descripcion));
            }
        }

        public long? resolucionID
        {
            get { return _resolucionID; }
            set
            {
                _resolucionID = value;
                OnPropertyChanged(nameof(resolucionID));
            }
        }

        public string trabajadorID
        {
            get { return _trabajadorID; }
            set
            {
                _trabajadorID = value;
                OnPropertyChanged(nameof(trabajadorID));
            }
        }

        /// <summary>
        /// Both dates are nullable, and nothing here checks their order. A finish date earlier than
        /// the creation date is stored without complaint.
        /// </summary>
        public DateTime? fechacreacion
        {
            get { return _fechacreacion; }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged(nameof(fechacreacion));
            }
        }

        public DateTime? fechafinalizacion
        {
            get { return _fechafinalizacion; }
            set
            {
                _fechafinalizacion = value;
                OnPropertyChanged(nameof(fechafinalizacion));
            }
        }

        /// <summary>
        /// The getter passes the held company's id, or null when none is held, together with the
        /// int empresaID. The setter only stores the reference: it raises no change notice and
        /// leaves empresaID untouched. Key and object can therefore disagree until the next read
        /// runs the check again.
        /// </summary>
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }

        public virtual gsareadiagnostico gsareadiagnostico
        {
            // The key is nullable here, so a line with no diagnosis area passes null as the key to
            // the check.
            get => ShoudLoadNavigationProperty(_gsareadiagnostico?.id, areadiagnosticoID) ? LazyLoader.Load(this, ref _gsareadiagnostico, nameof(gsareadiagnostico)) : _gsareadiagnostico;
            set => _gsareadiagnostico = value;
        }

        public virtual gsareasintoma gsareasintoma
        {
            get => ShoudLoadNavigationProperty(_gsareasintoma?.id, areasintomaID) ? LazyLoader.Load(this, ref _gsareasintoma, nameof(gsareasintoma)) : _gsareasintoma;
            set => _gsareasintoma = value;
        }

        public virtual gscondicion gscondicion
        {
            get => ShoudLoadNavigationProperty(_gscondicion?.id, condicionID) ? LazyLoader.Load(this, ref _gscondicion, nameof(gscondicion)) : _gscondicion;
            set => _gscondicion = value;
        }

        public virtual gsdiagnostico gsdiagnostico
        {
            get => ShoudLoadNavigationProperty(_gsdiagnostico?.id, diagnosticoID) ? LazyLoader.Load(this, ref _gsdiagnostico, nameof(gsdiagnostico)) : _gsdiagnostico;
            set => _gsdiagnostico = value;
        }

        public virtual gsetapareparacion gsetapareparacion
        {
            get => ShoudLoadNavigationProperty(_gsetapareparacion?.id, etapareparacionID) ? LazyLoader.Load(this, ref _gsetapareparacion, nameof(gsetapareparacion)) : _gsetapareparacion;
            set => _gsetapareparacion = value;
        }

        public virtual gsobjetoservicio gsobjetoservicio
        {
            // objetoservicioID is a non-nullable long, so a line whose key was never set passes 0,
            // not null, to the check.
            get => ShoudLoadNavigationProperty(_gsobjetoservicio?.id, objetoservicioID) ? LazyLoader.Load(this, ref _gsobjetoservicio, nameof(gsobjetoservicio)) : _gsobjetoservicio;
            set => _gsobjetoservicio = value;
        }

        public virtual gspedidoservicio gspedidoservicio
        {
            get => ShoudLoadNavigationProperty(_gspedidoservicio?.id, pedidoservicioID) ? LazyLoader.Load(this, ref _gspedidoservicio, nameof(gspedidoservicio)) : _gspedidoservicio;
            set => _gspedidoservicio = value;
        }

        public virtual gsrelacionobjetoservicio gsrelacionobjetoservicio
        {
            get => ShoudLoadNavigationProperty(_gsrelacionobjetoservicio?.id, relacionobjetoservicioID) ? LazyLoader.Load(this, ref _gsrelacionobjetoservicio, nameof(gsrelacionobjetoservicio)) : _gsrelacionobjetoservicio;
            set => _gsrelacionobjetoservicio = value;
        }

        public virtual gsresolucion gsresolucion
        {
            get => ShoudLoadNavigationProperty(_gsresolucion?.id, resolucionID) ? LazyLoader.Load(this, ref _gsresolucion, nameof(gsresolucion)) : _gsresolucion;
            set => _gsresolucion = value;
        }

        public virtual gssintoma gssintoma
        {
            get => ShoudLoadNavigationProperty(_gssintoma?.id, sintomaID) ? LazyLoader.Load(this, ref _gssintoma, nameof(gssintoma)) : _gssintoma;
            set => _gssintoma = value;
        }

        public virtual tercero tercero
        {
            // The held tercero's id is compared with the string trabajadorID. The name given to
            // Load is the property name tercero, not the key name.
            get => ShoudLoadNavigationProperty(_tercero?.id, trabajadorID) ? LazyLoader.Load(this, ref _tercero, nameof(tercero)) : _tercero;
            set => _tercero = value;
        }
    }
}
