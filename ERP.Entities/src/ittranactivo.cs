/*
 * Entity holding per-row values plus three related objects cached in private fields, with the same
 * scheme as its sibling classes: scalar setters store and then call OnPropertyChanged with the
 * property name, and each reference getter asks ShoudLoadNavigationProperty, given the cached
 * object's id and a key of this row, whether to call the Load extension with the constructor's
 * delegate. The link back to ittran uses this row's own id as the key, so both rows share one id
 * value.
 */
namespace ERP.Entities
{
    using System;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class ittranactivo : BindableBase
    {
        private int _id;
        private int _empresaID;
        private int _tipotransac;
        /// <summary>
        /// A long, unlike the int keys in this class; it is the value compared with the cached
        /// atfactivo's id.
        /// </summary>
        private long _activoID;
        private decimal _cantconsumo;
        private decimal _cantperiodosdeprecia;
        /// <summary>
        /// Both dates are nullable, so a row may carry neither date; setting null still raises a
        /// notification.
        /// </summary>
        private Nullable<System.DateTime> _fechacomienzadeprecia;
        private Nullable<System.DateTime> _fechavence;
        private string _lote;
        private decimal _vrrevaluacion;
        private atfactivo _atfactivo;
        private empresa _empresa;
        private ittran _ittran;
    
        /// <summary>
        /// Chains to the empty constructor, then stores the delegate used by all three reference
        /// getters.
        /// </summary>
        public ittranactivo(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Left unset by the parameterless constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

    
        public int id
        {
            get { return _id; }
            set 
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set 
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public int tipotransac
        {
            get { return _tipotransac; }
            set 
            {
                _tipotransac = value;
                OnPropertyChanged("tipotransac");
            }
        }
    
        public long activoID
        {
            get { return _activoID; }
            set 
            {
                _activoID = value;
                OnPropertyChanged("activoID");
            }
        }
    
        public decimal cantconsumo
        {
            get { return _cantconsumo; }
            set 
            {
                _cantconsumo = value;
                OnPropertyChanged("cantconsumo");
            }
        }
    
        public decimal cantperiodosdeprecia
        {
            get { return _cantperiodosdeprecia; }
            set 
            {
                _cantperiodosdeprecia = value;
                OnPropertyChanged("cantperiodosdeprecia");
            }
        }
    
        public Nullable<System.DateTime> fechacomienzadeprecia
        {
            get { return _fechacomienzadeprecia; }
            set 
            {
                _fechacomienzadeprecia = value;
                OnPropertyChanged("fechacomienzadeprecia");
            }
        }
    
        public Nullable<System.DateTime> fechavence
        {
            get { return _fechavence; }
            set 
            {
                _fechavence = value;
                OnPropertyChanged("fechavence");
            }
        }
    
        public string lote
        {
            get { return _lote; }
            set 
            {
                _lote = value;
                OnPropertyChanged("lote");
            }
        }
    
        public decimal vrrevaluacion
        {
            get { return _vrrevaluacion; }
            set 
            {
                _vrrevaluacion = value;
                OnPropertyChanged("vrrevaluacion");
            }
        }
    
        public virtual atfactivo atfactivo
        {
            // Passes the cached atfactivo's id, or null when none is cached, with activoID; loads
            // only when ShoudLoadNavigationProperty returns true.
            get { return ShoudLoadNavigationProperty(_atfactivo?.id, activoID) ? LazyLoader.Load(this, ref _atfactivo) : _atfactivo ; }
            set
            {
               // Replaces the cached object without touching activoID or raising a notification.
               _atfactivo = value;
            }
        }
    
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }
    
        public virtual ittran ittran
        {
            // No separate key property: the cached ittran's id is compared with this row's own id.
            // Example: for id 42 the expected related row is the ittran whose id is 42.
            get { return ShoudLoadNavigationProperty(_ittran?.id, id) ? LazyLoader.Load(this, ref _ittran) : _ittran; }
            set
            {
               // Assigning an ittran with a different id does not change id, so the next read
               // hands two differing values to ShoudLoadNavigationProperty.
               _ittran = value;
            }
        }

        public ittranactivo()
        {
        }
    }
}
