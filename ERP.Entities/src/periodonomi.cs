/*
 * Holds one numbered period (numeroperiodo) of a periocidadnomina, from fechainicio to fechafin. A
 * period carries four bool flags (inicioaño, iniciomes, finmes, finaño), nullable festivos and
 * diasapagar, and child collections for conceptofijos, conceptonov, documentos, horaslab and
 * itnovedades. Scalar setters store the value and call OnPropertyChanged. periodonomirango builds
 * a Spanish label from the two dates, ToString prefixes that label with the id, and CalcularDias
 * writes the inclusive day count into diasapagar. Collections start as empty HashSets; empresa and
 * periocidadnomina go through ShoudLoadNavigationProperty before LazyLoader.Load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class periodonomi : BindableBase
    {
        #region Fields

        private int _id;
        private int _periocidadnominaID;
        private int _numeroperiodo;
        private DateTime _fechainicio;
        private DateTime _fechafin;
        private Nullable<int> _festivos;
        private bool _inicioaño;
        private bool _iniciomes;
        private bool _finmes;
        private bool _finaño;
        /// <summary>
        /// diasapagar is nullable and stays null until it is set directly or by CalcularDias.
        /// </summary>
        private Nullable<int> _diasapagar;
        /// <summary>
        /// fupdate is a byte array stored by reference, like any other field. Nothing in this class
        /// reads it.
        /// </summary>
        private byte[] _fupdate;
        private string _tipo;
        private int _empresaID;

        private ICollection<conceptofijo> _conceptofijos;
        private ICollection<conceptonov> _conceptonov;
        private ICollection<documento> _documentos;
        private ICollection<horaslab> _horaslab;
        private ICollection<itnovedad> _itnovedades;
        private empresa _empresa;
        private periocidadnomina _periocidadnomina;

        #endregion

        #region Constructors

        public periodonomi()
        {
            conceptofijos = new HashSet<conceptofijo>();
            // conceptonov and horaslab are properties whose names equal their element types'
            // names. These assignments go through the property setters like the others.
            this.conceptonov = new HashSet<conceptonov>();
            documentos = new HashSet<documento>();
            this.horaslab = new HashSet<horaslab>();
            itnovedades = new HashSet<itnovedad>();
        }

        public periodonomi(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region LazyLoader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Properties

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }

        public int periocidadnominaID
        {
            get { return _periocidadnominaID; }
            set
            {
                _periocidadnominaID = value;
                OnPropertyChanged(nameof(periocidadnominaID));
            }
        }

        public int numeroperiodo
        {
            get { return _numeroperiodo; }
            set
            {
                _numeroperiodo = value;
                OnPropertyChanged(nameof(numeroperiodo));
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

        public DateTime fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged(nameof(fechafin));
            }
        }

        public Nullable<int> festivos
        {
            get { return _festivos; }
            set
            {
                _festivos = value;
                OnPropertyChanged(nameof(festivos));
            }
        }

        public bool inicioaño
        {
            get { return _inicioaño; }
            set
            {
                _inicioaño = value;
                OnPropertyChanged(nameof(inicioaño));
            }
        }

        public bool iniciomes
        {
            get { return _iniciomes; }
            set
            {
                _iniciomes = value;
                OnPropertyChanged(nameof(iniciomes));
            }
        }

        public bool finmes
        {
            get { return _finmes; }
            set
            {
                _finmes = value;
                OnPropertyChanged(nameof(finmes));
            }
        }

        public bool finaño
        {
            get { return _finaño; }
            set
            {
                _finaño = value;
                OnPropertyChanged(nameof(finaño));
            }
        }

        public Nullable<int> diasapagar
        {
            get { return _diasapagar; }
            set
            {
                _diasapagar = value;
                OnPropertyChanged(nameof(diasapagar));
            }
        }

        public byte[] fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged(nameof(fupdate));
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

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }

        /// <summary>
        /// The label is computed on each read. The date setters call OnPropertyChanged only with
        /// their own names, never with periodonomirango.
        /// </summary>
        public string periodonomirango
        {
            get
            {
                // CreateSpecificCulture("es") yields a specific Spanish culture, so "MMMM" formats
                // the full Spanish month name. A new CultureInfo is created on every read.
                var cultura = CultureInfo.CreateSpecificCulture("es");
                string inicio = fechainicio.ToString("MMMM", cultura) + " " + Convert.ToString(fechainicio.Day).Trim();
                // Only the Month numbers are compared. The same month gives just the end day;
                // otherwise the end month name, the day, " De " and the start's year are used. For
                // example, a start on the 1st and an end on the 15th of one month give "<month> 1
                // A 15", while a start on the 16th and an end on the 2nd of the next month give
                // "<start month> 16 A <end month> 2 De <start year>". The same month in different
                // years also takes the short form.
                string fin = fechainicio.Month == fechafin.Month
                    ? Convert.ToString(fechafin.Day).Trim()
                    : fechafin.ToString("MMMM", cultura) + " " + Convert.ToString(fechafin.Day) + " De " + Convert.ToString(fechainicio.Year);
                return inicio + " A " + fin;
            }
        }

        #endregion

        #region Navigation Properties

        public virtual ICollection<conceptofijo> conceptofijos
        {
            get
            {
                // All five collection getters load by name through Load, without a key check.
                return LazyLoader.Load(this, ref _conceptofijos, nameof(conceptofijos));
            }
            set
            {
                _conceptofijos = value;
            }
        }
        public virtual ICollection<conceptonov> conceptonov
        {
            get
            {
                return LazyLoader.Load(this, ref _conceptonov, nameof(conceptonov));
            }
            set
            {
                _conceptonov = value;
            }
        }
        public virtual ICollection<documento> documentos
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos, nameof(documentos));
            }
            set
            {
                _documentos = value;
            }
        }
        public virtual ICollection<horaslab> horaslab
        {
            get
            {
                return LazyLoader.Load(this, ref _horaslab, nameof(horaslab));
            }
            set
            {
                _horaslab = value;
            }
        }
        public virtual ICollection<itnovedad> itnovedades
        {
            get
            {
                return LazyLoader.Load(this, ref _itnovedades, nameof(itnovedades));
            }
            set
            {
                _itnovedades = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual periocidadnomina periocidadnomina
        {
            get
            {
                // periocidadnominaID is compared with the cached parent's codigo, the int key of
                // periocidadnomina.
                if (!ShoudLoadNavigationProperty(_periocidadnomina?.codigo, periocidadnominaID)) return _periocidadnomina;

                return LazyLoader.Load(this, ref _periocidadnomina);
            }
            set
            {
                _periocidadnomina = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// For example, id 12 gives "12 - Periodo: " followed by the periodonomirango text, which
        /// is rebuilt on each call.
        /// </summary>
        public override string ToString()
        {
            return id.ToString() + " - Periodo: " + periodonomirango;
        }

        /// <summary>
        /// The count includes both ends: a start on the 1st and an end on the 15th give a 14-day
        /// difference plus 1, so 15. TimeSpan.Days drops any partial day, so times of day can lower
        /// the count. An end one day before the start gives 0.
        /// </summary>
        public void CalcularDias()
        {
            // The value is written through the diasapagar setter, so OnPropertyChanged is called
            // for diasapagar.
            diasapagar = (fechafin - fechainicio).Days + 1;
        }

        #endregion
    }
}
