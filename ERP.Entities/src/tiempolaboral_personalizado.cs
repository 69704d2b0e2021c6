/*
 * Holds diasmeslaboral, horasmeslaboral, horasturnolaboralapagar and a nullable horasturnolaboral
 * for an empresa and an areadatos, plus a collection of related contrato entities. Scalar setters
 * store the value and call OnPropertyChanged. The areadatos and empresa navigations ask
 * ShoudLoadNavigationProperty before loading, whereas contratos calls LazyLoader.Load on every
 * read. Both constructors put an empty HashSet in contratos before any delegate is stored.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class tiempolaboral_personalizado : BindableBase
    {
        private int _id;
        private decimal _diasmeslaboral;
        private decimal _horasmeslaboral;
        /// <summary>
        /// Nullable where the other figures are not, so null stands for no value.
        /// </summary>
        private decimal? _horasturnolaboral;
        private decimal _horasturnolaboralapagar;
        private int _empresaID;
        private int _areadatosID;

        public int id
        {
            get => _id;
            // No equality check is made, so every assignment raises a change notification, even
            // when the value is the same.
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
    
        public decimal? horasturnolaboral
        {
            get => _horasturnolaboral;
            set
            {
                _horasturnolaboral = value;
                OnPropertyChanged(nameof(horasturnolaboral));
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
    
        /// <summary>
        /// The constructor fills this with an empty HashSet, so it is non-null unless null is
        /// assigned later.
        /// </summary>
        private ICollection<contrato> _contratos;
    
        public virtual ICollection<contrato> contratos
        {
            // There is no ShoudLoadNavigationProperty check here; each read hands the field by ref
            // to LazyLoader.Load and returns what that gives back.
            get => LazyLoader.Load(this, ref _contratos);
            set => _contratos = value;
        }
    
        private areadatos _areadatos;
    
        public virtual areadatos areadatos
        {
            // The cached areadatos id, null when nothing is cached, is checked against
            // areadatosID; on false the field is returned without loading.
            get => this.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos;
            set => _areadatos = value;
        }
    
        private empresa _empresa;
    
        public virtual empresa empresa
        {
            get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            // Setting a navigation leaves the matching ID property and listeners untouched.
            set => _empresa = value;
        }

        private Action<object, string> LazyLoader { get; set; }

        public tiempolaboral_personalizado()
        {
            // Goes through the contratos setter, and the delegate constructor runs this first, so
            // the set exists before LazyLoader is assigned.
            contratos = new HashSet<contrato>();
        }

        public tiempolaboral_personalizado(Action<object, string> lazyLoader)
            : this()
        {
            // With the parameterless constructor this delegate stays null.
            LazyLoader = lazyLoader;
        }
    }
}
