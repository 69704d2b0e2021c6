/*
 * Holds a bindable record keyed by a Guid, with scalar values, two collection navigations and two
 * reference navigations. The parameterless constructor seeds both collections with empty HashSet
 * instances through their setters; the loader constructor runs that first and only then stores the
 * delegate. Collection getters always hand off to LazyLoader.Load with the backing field by
 * reference. The empresa and fpago getters first call ShoudLoadNavigationProperty with the cached
 * entity's key and the matching foreign key, and return the cached field when it says no.
 * Navigation setters store the field without raising OnPropertyChanged.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
namespace ERP.Entities
{
    public class turnocaja : BindableBase
    {
        private System.Guid _id;
        private System.DateTime _fechainicio;
        /// <summary>
        /// Nullable, unlike fechainicio, so an instance can carry a start time with no closing
        /// time; the default is null.
        /// </summary>
        private Nullable<System.DateTime> _fechacierre;
        private string _pc;
        private string _usuario;
        /// <summary>
        /// fondocaja, totalefectivo, descuadre and vrrecogida are independent stored values; no
        /// property here derives one from the others.
        /// </summary>
        private decimal _fondocaja;
        private decimal _totalefectivo;
        private decimal _descuadre;
        private bool _legalizado;
        private int _empresaID;
        private bool _sincronizado;
        private decimal _vrrecogida;
        private string _fpagoID;
        private ICollection<documento> _documentos;
        private ICollection<turnocajarecogida> _turnocajarecogidas;
        private empresa _empresa;
        private fpago _fpago;
    
        public turnocaja()
        {
            // Assigns through the setter, which only writes the field, so the empty sets exist
            // even when no loader is supplied.
            documentos = new HashSet<documento>();
            turnocajarecogidas = new HashSet<turnocajarecogida>();
        }
    
        public turnocaja(Action<object, string> lazyLoader)
            : this()
        {
            // Runs after this() has already created the empty sets, so the loader is still absent
            // while they are assigned.
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public System.Guid id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public System.DateTime fechainicio
        {
            get { return _fechainicio; }
            set { _fechainicio = value; OnPropertyChanged("fechainicio"); }
        }
        public Nullable<System.DateTime> fechacierre
        {
            get { return _fechacierre; }
            set { _fechacierre = value; OnPropertyChanged("fechacierre"); }
        }
        public string pc
        {
            get { return _pc; }
            set { _pc = value; OnPropertyChanged("pc"); }
        }
        public string usuario
        {
            get { return _usuario; }
            set { _usuario = value; OnPropertyChanged("usuario"); }
        }
        public decimal fondocaja
        {
            get { return _fondocaja; }
            set { _fondocaja = value; OnPropertyChanged("fondocaja"); }
        }
        public decimal totalefectivo
        {
            get { return _totalefectivo; }
            set { _totalefectivo = value; OnPropertyChanged("totalefectivo"); }
        }
        public decimal descuadre
        {
            get { return _descuadre; }
            set { _descuadre = value; OnPropertyChanged("descuadre"); }
        }
        public bool legalizado
        {
            get { return _legalizado; }
            set { _legalizado = value; OnPropertyChanged("legalizado"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        public bool sincronizado
        {
            get { return _sincronizado; }
            set { _sincronizado = value; OnPropertyChanged("sincronizado"); }
        }
        public decimal vrrecogida
        {
            get { return _vrrecogida; }
            set { _vrrecogida = value; OnPropertyChanged("vrrecogida"); }
        }
        public string fpagoID
        {
            get { return _fpagoID; }
            set { _fpagoID = value; OnPropertyChanged("fpagoID"); }
        }

        public virtual ICollection<documento> documentos
        {
            get
            {
                // Unlike the reference navigations below, this getter has no cached-value check.
                // Every read goes through LazyLoader.Load, with the field passed by reference so
                // it can be replaced.
                return LazyLoader.Load(this, ref _documentos, "documentos");
            }
            set
            {
                _documentos = value;
            }
        }
        public virtual ICollection<turnocajarecogida> turnocajarecogidas
        {
            get
            {
                return LazyLoader.Load(this, ref _turnocajarecogidas, "turnocajarecogidas");
            }
            set
            {
                _turnocajarecogidas = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                // Compares the cached empresa's id with the int empresaID.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual fpago fpago
        {
            get
            {
                // fpago is matched by its codigo against the string fpagoID, not by an id.
                if (!ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID))
                    return _fpago;
                return LazyLoader.Load(this, ref _fpago, "fpago");
            }
            set
            {
                _fpago = value;
            }
        }
    }
}
