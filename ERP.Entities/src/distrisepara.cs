/*
 * Holds a cantidad tied to a distriactividad, a tercero, an ubicacion, an empresa and optionally a
 * documento, as a bindable object whose scalar setters each raise OnPropertyChanged with their own
 * property name. Each related object is cached in a private field beside its key. The navigation
 * getters pass the cached object's id and the key to ShoudLoadNavigationProperty. When it answers
 * true, they fill the field through LazyLoader.Load by ref; otherwise they return the field.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class distrisepara : BindableBase
    {
        public distrisepara()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, then keeps the delegate that every
        /// navigation getter below hands to LazyLoader.Load.
        /// </summary>
        public distrisepara(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

        private long _id;
        public long id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged(nameof(id)); }
        }

        private Nullable<int> _documentID;
        public Nullable<int> documentID
        {
            get { return _documentID; }
            set { _documentID = value; OnPropertyChanged(nameof(documentID)); }
        }

        private int _distriactividadID;
        public int distriactividadID
        {
            get { return _distriactividadID; }
            set { _distriactividadID = value; OnPropertyChanged(nameof(distriactividadID)); }
        }

        private string _terceroID;
        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged(nameof(terceroID)); }
        }

        private string _ubicacion;
        public string ubicacion
        {
            get { return _ubicacion; }
            set { _ubicacion = value; OnPropertyChanged(nameof(ubicacion)); }
        }

        private Nullable<decimal> _cantidad;
        public Nullable<decimal> cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; OnPropertyChanged(nameof(cantidad)); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged(nameof(empresaID)); }
        }
    
        private distriactividad _distriactividad;
        public virtual distriactividad distriactividad
        {
            // When nothing is cached, _distriactividad?.id is null, so the check receives null
            // against the key; the ref lets Load write what it fetches straight into the field.
            get => this.ShoudLoadNavigationProperty(_distriactividad?.id, distriactividadID) ? LazyLoader.Load(this, ref _distriactividad) : _distriactividad;
            set => _distriactividad = value;
        }

        private documento _documento;
        public virtual documento documento
        {
            // documentID is nullable, so the key given to the check may itself be null when there
            // is no document.
            get => this.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento;
            set => _documento = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => _empresa = value;
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            // terceroID is a string, so this check compares string keys rather than int ones.
            get => this.ShoudLoadNavigationProperty(_tercero?.id, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
            // Navigation setters only store the object; they raise no OnPropertyChanged and leave
            // the matching key property unchanged.
            set => _tercero = value;
        }
    }
}
