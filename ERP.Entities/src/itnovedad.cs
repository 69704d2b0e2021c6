/*
 * Holds one itnovedad row as bindable properties: each setter stores its value and raises
 * OnPropertyChanged with the property name. The empresa, novedad and periodonomi references are
 * read through a loader delegate given to the one-argument constructor. Each reference getter
 * hands ShoudLoadNavigationProperty the cached entity's id, or null when none is cached, together
 * with the matching int key. It calls LazyLoader.Load only when that check returns true.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itnovedad : BindableBase
    {
        private int _id;
        /// <summary>
        /// The three foreign keys are non-nullable ints, so their load checks always get a number,
        /// which is 0 until assigned.
        /// </summary>
        private int _novedadID;
        private int _periodonomiID;
        /// <summary>
        /// The only nullable date here; it reads null until set.
        /// </summary>
        private Nullable<System.DateTime> _fechahasta;
        /// <summary>
        /// valor is a plain decimal reading 0 until set, while horas and dias are nullable and read
        /// null.
        /// </summary>
        private decimal _valor;
        private Nullable<decimal> _horas;
        private Nullable<decimal> _dias;
        private bool _esbase;
        private int _empresaID;

        private empresa _empresa;

        private novedad _novedad;

        private periodonomi _periodonomi;
        /// <summary>
        /// Runs the empty constructor first, then stores the loader; an instance from new
        /// itnovedad() has no loader.
        /// </summary>
        public itnovedad(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Old and new values are not compared, so assigning the same id again still raises
                // the notification.
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public int novedadID
        {
            get
            {
                return _novedadID;
            }
            set
            {
                _novedadID = value;
                OnPropertyChanged("novedadID");
            }
        }

        public int periodonomiID
        {
            get
            {
                return _periodonomiID;
            }
            set
            {
                _periodonomiID = value;
                OnPropertyChanged("periodonomiID");
            }
        }

        public Nullable<System.DateTime> fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }

        public decimal valor
        {
            get
            {
                return _valor;
            }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        public Nullable<decimal> horas
        {
            get
            {
                return _horas;
            }
            set
            {
                _horas = value;
                OnPropertyChanged("horas");
            }
        }

        public Nullable<decimal> dias
        {
            get
            {
                return _dias;
            }
            set
            {
                _dias = value;
                OnPropertyChanged("dias");
            }
        }

        public bool esbase
        {
            get
            {
                return _esbase;
            }
            set
            {
                _esbase = value;
                OnPropertyChanged("esbase");
            }
        }

        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public virtual empresa empresa
        {
            // With nothing cached and empresaID = 3, the check receives (null, 3); a true result
            // passes _empresa by reference to LazyLoader.Load under the name "empresa".
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            // Replacing the cached empresa leaves empresaID unchanged and raises no notification.
            set => _empresa = value;
        }

        public virtual novedad novedad
        {
            // Setting novedadID alone does not clear a cached novedad, so the check then compares
            // that entity's id with the new key.
            get
            {
                if (ShoudLoadNavigationProperty(_novedad?.id, novedadID))
                    return LazyLoader.Load(this, ref _novedad, "novedad");
                return _novedad;
            }
            set => _novedad = value;
        }

        public virtual periodonomi periodonomi
        {
            get
            {
                if (ShoudLoadNavigationProperty(_periodonomi?.id, periodonomiID))
                    return LazyLoader.Load(this, ref _periodonomi, "periodonomi");
                return _periodonomi;
            }
            set => _periodonomi = value;
        }

        public itnovedad()
        {
        }
    }
}
