/*
 * Records a salary change on a contract as a bindable entity, keeping the previous and current
 * basic and integral salary next to the contract id and a date. Each scalar property stores its
 * field and raises OnPropertyChanged with its own name. The empresa reference loads through
 * LazyLoader.Load.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logsueldocontrato : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        /// <summary>
        /// A plain int key; this entity has no navigation property for the contract.
        /// </summary>
        private int _contratoID;
        private System.DateTime _fecha;
        /// <summary>
        /// The previous salaries are nullable but the current ones are not. A previous value can
        /// stay null, while sueldobasico and sueldointegral read 0 until assigned.
        /// </summary>
        private Nullable<decimal> _sueldobasico_anterior;
        private decimal _sueldobasico;
        private Nullable<decimal> _sueldointegral_anterior;
        private decimal _sueldointegral;
        private int _empresaID;

        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logsueldocontrato(Action<object, string> lazyLoader) : this()
        {
            // Stored after this() has run. Instances made with the parameterless constructor keep
            // a null loader.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        public int contratoID { get => _contratoID;
            set {
                _contratoID = value;
                OnPropertyChanged(nameof(contratoID));
            } 
        }

        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue until it is set.
        /// </summary>
        public System.DateTime fecha { get => _fecha;
            set {
                _fecha = value;
                OnPropertyChanged(nameof(fecha));
            } 
        }

        public Nullable<decimal> sueldobasico_anterior { get => _sueldobasico_anterior;
            set {
                _sueldobasico_anterior = value;
                OnPropertyChanged(nameof(sueldobasico_anterior));
            } 
        }

        public decimal sueldobasico { get => _sueldobasico;
            set {
                _sueldobasico = value;
                OnPropertyChanged(nameof(sueldobasico));
            } 
        }

        public Nullable<decimal> sueldointegral_anterior { get => _sueldointegral_anterior;
            set {
                _sueldointegral_anterior = value;
                OnPropertyChanged(nameof(sueldointegral_anterior));
            } 
        }

        public decimal sueldointegral { get => _sueldointegral;
            set {
                _sueldointegral = value;
                OnPropertyChanged(nameof(sueldointegral));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        /// <summary>
        /// Passes the field by reference, the held company's id (null when none) and empresaID to
        /// Load. The setter skips change notification.
        /// </summary>
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        public logsueldocontrato()
        {
        }

    }

}
