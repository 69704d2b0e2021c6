/*
 * Holds a periocidadnomina keyed by an int codigo, with nombre, dias, diaspagar, a fin_de_semana
 * string, fechainicio, tipo and empresaID. It also carries four child collections: nominas,
 * periocidadesnominas, periodonomis and prestamos. The constructor fills every collection with an
 * empty HashSet, and each collection getter then passes its field by ref and its own name to
 * LazyLoader.Load. empresa is loaded only after ShoudLoadNavigationProperty compares ids. ToString
 * joins nombre and dias.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class periocidadnomina : BindableBase
    {
        #region Fields

        /// <summary>
        /// codigo is the key that periodonomi and periocidadesnomina compare with their
        /// periocidadnominaID when resolving this object.
        /// </summary>
        private int _codigo;
        private string _nombre;
        /// <summary>
        /// dias and diaspagar are separate ints, and nothing here derives one from the other.
        /// </summary>
        private int _dias;
        /// <summary>
        /// fin_de_semana is kept as a string and is not read anywhere in this class.
        /// </summary>
        private string _fin_de_semana;
        private DateTime _fechainicio;
        private int _diaspagar;
        private int _empresaID;
        private string _tipo;

        private ICollection<nomina> _nominas;
        private ICollection<periocidadesnomina> _periocidadesnominas;
        private ICollection<periodonomi> _periodonomis;
        private ICollection<prestamo> _prestamos;
        private empresa _empresa;

        #endregion

        #region Constructors

        public periocidadnomina()
        {
            // Four empty sets are created through the setters before LazyLoader is assigned, so
            // every collection field holds a set from the start.
            nominas = new HashSet<nomina>();
            periocidadesnominas = new HashSet<periocidadesnomina>();
            periodonomis = new HashSet<periodonomi>();
            prestamos = new HashSet<prestamo>();
        }

        public periocidadnomina(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region LazyLoader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Properties

        public int codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }

        public int dias
        {
            get { return _dias; }
            set
            {
                _dias = value;
                OnPropertyChanged(nameof(dias));
            }
        }

        public string fin_de_semana
        {
            get { return _fin_de_semana; }
            set
            {
                _fin_de_semana = value;
                OnPropertyChanged(nameof(fin_de_semana));
            }
        }

        public DateTime fechainicio
        {
            get { return _fechainicio; }
            set
            {
                _fechainicio = value;
                OnPropertyChanged(nameof(fechainicio));
            }
        }

        public int diaspagar
        {
            get { return _diaspagar; }
            set
            {
                _diaspagar = value;
                OnPropertyChanged(nameof(diaspagar));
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

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged(nameof(tipo));
            }
        }

        #endregion

        #region Navigation Properties

        public virtual ICollection<nomina> nominas
        {
            get
            {
                // Each read hands the field and the name "nominas" to Load with no key check. The
                // three collections below work the same way.
                return LazyLoader.Load(this, ref _nominas, nameof(nominas));
            }
            set
            {
                _nominas = value;
            }
        }
        public virtual ICollection<periocidadesnomina> periocidadesnominas
        {
            get
            {
                return LazyLoader.Load(this, ref _periocidadesnominas, nameof(periocidadesnominas));
            }
            set
            {
                _periocidadesnominas = value;
            }
        }
        public virtual ICollection<periodonomi> periodonomis
        {
            get
            {
                return LazyLoader.Load(this, ref _periodonomis, nameof(periodonomis));
            }
            set
            {
                _periodonomis = value;
            }
        }
        public virtual ICollection<prestamo> prestamos
        {
            get
            {
                return LazyLoader.Load(this, ref _prestamos, nameof(prestamos));
            }
            set
            {
                _prestamos = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                // Only the single empresa reference is guarded by ShoudLoadNavigationProperty,
                // using the cached id and empresaID.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Assigning here does not change empresaID.
                _empresa = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// nombre must be non-null here, because ToString is called on it. For example, nombre
        /// "Mensual" with dias 30 gives "Mensual - 30".
        /// </summary>
        public override string ToString()
        {
            return nombre.ToString() + " - " + dias.ToString();
        }

        #endregion
    }
}
