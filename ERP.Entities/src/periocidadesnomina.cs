/*
 * Holds one dated link between a periocidadnomina (by its int codigo) and a nomina (by its string
 * codigo) within an empresa, running from fechaini to an optional fechafin. Scalar setters store
 * the value and call OnPropertyChanged. The three references are resolved through
 * ShoudLoadNavigationProperty and then LazyLoader.Load.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class periocidadesnomina : BindableBase
    {
        #region Fields

        private int _id;
        private int _empresaID;
        private string _nominaID;
        private int _periocidadnominaID;
        private DateTime _fechaini;
        /// <summary>
        /// fechafin is nullable, so a row can have a start and no end. Nothing here requires
        /// fechafin to fall on or after fechaini.
        /// </summary>
        private Nullable<DateTime> _fechafin;

        private empresa _empresa;
        private nomina _nomina;
        private periocidadnomina _periocidadnomina;

        #endregion

        #region Constructors

        public periocidadesnomina()
        {
        }

        /// <summary>
        /// Use this constructor when a loader delegate is available. The plain constructor leaves
        /// LazyLoader null.
        /// </summary>
        public periocidadesnomina(Action<object, string> lazyLoader) : this()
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

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }

        public string nominaID
        {
            get { return _nominaID; }
            set
            {
                _nominaID = value;
                OnPropertyChanged(nameof(nominaID));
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

        public DateTime fechaini
        {
            get { return _fechaini; }
            set
            {
                _fechaini = value;
                OnPropertyChanged(nameof(fechaini));
            }
        }

        public Nullable<DateTime> fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged(nameof(fechafin));
            }
        }

        #endregion

        #region Navigation Properties

        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Replacing empresa neither touches empresaID nor calls OnPropertyChanged.
                _empresa = value;
            }
        }
        public virtual nomina nomina
        {
            get
            {
                // nomina is matched on its codigo against the string nominaID. A null cached
                // object gives the check a null key.
                if (!ShoudLoadNavigationProperty(_nomina?.codigo, nominaID)) return _nomina;

                return LazyLoader.Load(this, ref _nomina);
            }
            set
            {
                _nomina = value;
            }
        }
        public virtual periocidadnomina periocidadnomina
        {
            get
            {
                // periocidadnominaID is an int compared with the cached periocidadnomina's codigo.
                // When the check returns true, Load is given _periocidadnomina by ref and its
                // result is returned.
                if (!ShoudLoadNavigationProperty(_periocidadnomina?.codigo, periocidadnominaID)) return _periocidadnomina;

                return LazyLoader.Load(this, ref _periocidadnomina);
            }
            set
            {
                _periocidadnomina = value;
            }
        }

        #endregion
    }
}
