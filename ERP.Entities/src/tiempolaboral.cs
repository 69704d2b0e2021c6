/*
 * Holds a set of decimal figures (diasmeslaboral, horasmeslaboral, horasturnolaboralapagar and the
 * nullable horasturnolaboral) and a fechaini–fechafin date pair, tied to an empresa and an
 * areadatos by integer keys. Each scalar setter stores the value and then calls BindableBase's
 * OnPropertyChanged with the property's name. The areadatos and empresa navigations return their
 * cached field, and go through the injected LazyLoader delegate only when
 * ShoudLoadNavigationProperty, given the cached entity's id and the key, returns true.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class tiempolaboral : BindableBase
    {
        private int _id;
        private decimal _diasmeslaboral;
        private decimal _horasmeslaboral;
        private decimal _horasturnolaboralapagar;
        /// <summary>
        /// Both dates hold DateTime.MinValue until set, and nothing here checks that fechaini comes
        /// before fechafin.
        /// </summary>
        private DateTime _fechaini;
        private DateTime _fechafin;
        private int _empresaID;
        private int _areadatosID;
        /// <summary>
        /// Unlike the other decimal figures this one is nullable, so null means no value was given
        /// and is passed on to listeners as is.
        /// </summary>
        private decimal? _horasturnolaboral;
    
        public int id
        {
            get => _id;
            // The setter does not compare old and new values, so assigning the same value still
            // calls OnPropertyChanged; every scalar property below follows this pattern.
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }
    
        public decimal diasmeslaboral
        {
            get => _diasmeslaboral;
            set
            {
                _diasmeslaboral = value;
                OnPropertyChanged(nameof(diasmeslaboral));
            }
        }
    
        public decimal horasmeslaboral
        {
            get => _horasmeslaboral;
            set
            {
                _horasmeslaboral = value;
                OnPropertyChanged(nameof(horasmeslaboral));
            }
        }
    
        public decimal horasturnolaboralapagar
        {
            get => _horasturnolaboralapagar;
            set
            {
                _horasturnolaboralapagar = value;
                OnPropertyChanged(nameof(horasturnolaboralapagar));
            }
        }
    
        public DateTime fechaini
        {
            get => _fechaini;
            set
            {
                _fechaini = value;
                OnPropertyChanged(nameof(fechaini));
            }
        }
    
        public DateTime fechafin
        {
            get => _fechafin;
            set
            {
                _fechafin = value;
                OnPropertyChanged(nameof(fechafin));
            }
        }
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }
    
        public int areadatosID
        {
            get => _areadatosID;
            set
            {
                _areadatosID = value;
                OnPropertyChanged(nameof(areadatosID));
            }
        }
    
        public decimal? horasturnolaboral
        {
            get => _horasturnolaboral;
            set
            {
                _horasturnolaboral = value;
                OnPropertyChanged(nameof(horasturnolaboral));
            }
        }
    
        /// <summary>
        /// Cache for the related areadatos, null until it is assigned or loaded.
        /// </summary>
        private areadatos _areadatos;
    
        public virtual areadatos areadatos
        {
            // Passes the cached entity's id, or null when nothing is cached, together with
            // areadatosID to ShoudLoadNavigationProperty; only on true does LazyLoader.Load get
            // the field by ref, and so may replace it, otherwise the cached value, possibly null,
            // is returned.
            get => this.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos;
            // Assigning the navigation neither changes areadatosID nor raises a notification, so
            // both values are handed to the check on the next read.
            set => _areadatos = value;
        }
    
        private empresa _empresa;
    
        public virtual empresa empresa
        {
            get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => _empresa = value;
        }

        /// <summary>
        /// Set only by the delegate constructor and never exposed, so it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public tiempolaboral()
        {
        }

        public tiempolaboral(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    }
}
