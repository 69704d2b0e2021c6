/*
 * Holds a valor for a distriactividad at an ubicacion, with an error flag and an optional meta,
 * bound to an empresa; its scalar setters raise OnPropertyChanged by property name. The two
 * related objects are cached in private fields. On read, they are fetched through LazyLoader.Load
 * when ShoudLoadNavigationProperty, given the cached id and the key, says so.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class distriseparavalor : BindableBase
    {
        public distriseparavalor()
        {
        }

        /// <summary>
        /// The delegate is stored only here; objects built with the parameterless constructor keep
        /// LazyLoader null.
        /// </summary>
        public distriseparavalor(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged(nameof(id)); }
        }

        private int _distriactividadID;
        public int distriactividadID
        {
            get { return _distriactividadID; }
            set { _distriactividadID = value; OnPropertyChanged(nameof(distriactividadID)); }
        }

        private string _ubicacion;
        public string ubicacion
        {
            get { return _ubicacion; }
            set { _ubicacion = value; OnPropertyChanged(nameof(ubicacion)); }
        }

        private decimal _valor;
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged(nameof(valor)); }
        }

        private bool _error;
        public bool error
        {
            get { return _error; }
            set { _error = value; OnPropertyChanged(nameof(error)); }
        }

        /// <summary>
        /// Unlike valor, meta is nullable, so it can be absent, while an unset valor is the decimal
        /// default of zero.
        /// </summary>
        private Nullable<decimal> _meta;
        public Nullable<decimal> meta
        {
            get { return _meta; }
            set { _meta = value; OnPropertyChanged(nameof(meta)); }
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
            // Both keys in this class are non-nullable ints, so the check always receives a key
            // value, zero on a freshly built object.
            get => this.ShoudLoadNavigationProperty(_distriactividad?.id, distriactividadID) ? LazyLoader.Load(this, ref _distriactividad) : _distriactividad;
            set => _distriactividad = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => _empresa = value;
        }
    }
}
