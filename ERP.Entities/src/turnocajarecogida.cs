/*
 * Holds a bindable record keyed by a Guid that refers to a parent through turnocajaID. Its
 * navigation property returns the cached parent when ShoudLoadNavigationProperty, given the cached
 * parent's id and turnocajaID, says no load is needed, and otherwise fills the field through
 * LazyLoader.Load.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
namespace ERP.Entities
{
    public class turnocajarecogida : BindableBase
    {
        private System.Guid _id;
        /// <summary>
        /// A Guid, the same type as the parent's id that the turnocaja getter compares it with; it
        /// defaults to Guid.Empty.
        /// </summary>
        private System.Guid _turnocajaID;
        private decimal _valor;
        private System.DateTime _fecha;
        private turnocaja _turnocaja;
    
        public turnocajarecogida()
        {
        }
    
        public turnocajarecogida(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public System.Guid id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public System.Guid turnocajaID
        {
            get { return _turnocajaID; }
            set { _turnocajaID = value; OnPropertyChanged("turnocajaID"); }
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }
        public System.DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged("fecha"); }
        }

        public virtual turnocaja turnocaja
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_turnocaja?.id, turnocajaID))
                    return _turnocaja;
                return LazyLoader.Load(this, ref _turnocaja, "turnocaja");
            }
            set
            {
                // Stores the parent without updating turnocajaID and without notifying.
                _turnocaja = value;
            }
        }
    }
}
