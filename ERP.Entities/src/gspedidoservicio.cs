/*
 * Models a service order header: number, external id, customer, notes, service postal address and
 * two status flags, together with its order lines and repair lines. Scalar setters store the value
 * and then call OnPropertyChanged. Collections start empty in the parameterless constructor and
 * are read through LazyLoader.Load. Reference getters pass ShoudLoadNavigationProperty the held
 * object's id and the key column before loading.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public class gspedidoservicio : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _numero;
        private long? _idexterno;
        private string _clienteID;
        private string _observacion;
        private long _direccionpostalservID;
        /// <summary>
        /// The two flags are independent; nothing here ties them, so an order can be integrado
        /// without being registrado.
        /// </summary>
        private bool _registrado;
        private bool _integrado;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private direccionpostal _direccionpostal;
        private empresa _empresa;
        private tercero _tercero;
    
        public gspedidoservicio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public gspedidoservicio()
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

        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged(nameof(numero));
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
        /// String key used by the tercero getter below; repair lines key the same third-party type
        /// by trabajadorID instead.
        /// </summary>
        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged(nameof(clienteID));
            }
        }

        public string observacion
        {
            get { return _observacion; }
            set
            {
                _observacion = value;
                OnPropertyChanged(nameof(observacion));
            }
        }

        /// <summary>
        /// The direccionpostal getter compares this key with the held address's id, even though the
        /// property and key names differ.
        /// </summary>
        public long direccionpostalservID
        {
            get { return _direccionpostalservID; }
            set
            {
                _direccionpostalservID = value;
                OnPropertyChanged(nameof(direccionpostalservID));
            }
        }

        public bool registrado
        {
            get { return _registrado; }
            set
            {
                _registrado = value;
                OnPropertyChanged(nameof(registrado));
            }
        }

        public bool integrado
        {
            get { return _integrado; }
            set
            {
                _integrado = value;
                OnPropertyChanged(nameof(integrado));
            }
        }

        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitpedidoservicios, nameof(gsitpedidoservicios));
            set => _gsitpedidoservicios = value;
        }

        /// <summary>
        /// Read through Load on every access. Nothing in this class sets the pedidoservicioID of
        /// items added to the set.
        /// </summary>
        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios, nameof(gsitreparapedidoservicios));
            set => _gsitreparapedidoservicios = value;
        }

        public virtual direccionpostal direccionpostal
        {
            get => ShoudLoadNavigationProperty(_direccionpostal?.id, direccionpostalservID) ? LazyLoader.Load(this, ref _direccionpostal, nameof(direccionpostal)) : _direccionpostal;
            set => _direccionpostal = value;
        }

        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa;
            set => _empresa = value;
        }

        public virtual tercero tercero
        {
            // The held tercero's id is compared with clienteID, so after clienteID changes, the
            // next read runs the check with the new key.
            get => ShoudLoadNavigationProperty(_tercero?.id, clienteID) ? LazyLoader.Load(this, ref _tercero, nameof(tercero)) : _tercero;
            set => _tercero = value;
        }

        /// <summary>
        /// This relation list is an auto-property started as a List, with no backing field or Load
        /// call. Reading it never goes through the loader, so it holds only what code adds or
        /// assigns.
        /// </summary>
        public virtual ICollection<gsrelacionobjetoservicio> gsitrelacionobjetosservicios { get; set; } = new List<gsrelacionobjetoservicio>();
    }
}
