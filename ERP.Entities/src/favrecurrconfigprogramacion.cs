/*
 * Describes a recurring schedule configuration. It links a client tercero, a condipago and a
 * favrecurrplantilla to the timing fields tipoprogramacion, frecuencia, cada, diames, an optional
 * mes and a range from fechadesde to fechahasta. It also links three tarete entries, a tarica, an
 * optional fideprograma and the favrecurrprogramacion rows that point back to it. Scalar setters
 * store the value and then notify by name. Every reference navigation passes the cached object's
 * key and its matching field to ShoudLoadNavigationProperty before falling back to the lazy-load
 * delegate; the collection is always read through the delegate.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class favrecurrconfigprogramacion : BindableBase
    {
        public favrecurrconfigprogramacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// activo starts as false in a new instance, because bool fields default to false.
        /// </summary>
        private bool _activo;
        public bool activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }

        /// <summary>
        /// clienteID is a string, but the tercero getter matches it against the tercero's id rather
        /// than a codigo.
        /// </summary>
        private string _clienteID;
        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        private string _condipagoID;
        public string condipagoID
        {
            get { return _condipagoID; }
            set
            {
                _condipagoID = value;
                OnPropertyChanged("condipagoID");
            }
        }

        private int _favrecurrplantillaID;
        public int favrecurrplantillaID
        {
            get { return _favrecurrplantillaID; }
            set
            {
                _favrecurrplantillaID = value;
                OnPropertyChanged("favrecurrplantillaID");
            }
        }

        /// <summary>
        /// tipoprogramacion, frecuencia, cada and diames are plain ints with no range checks, and a
        /// new instance starts them all at 0.
        /// </summary>
        private int _tipoprogramacion;
        public int tipoprogramacion
        {
            get { return _tipoprogramacion; }
            set
            {
                _tipoprogramacion = value;
                OnPropertyChanged("tipoprogramacion");
            }
        }

        private int _frecuencia;
        public int frecuencia
        {
            get { return _frecuencia; }
            set
            {
                _frecuencia = value;
                OnPropertyChanged("frecuencia");
            }
        }

        private int _cada;
        public int cada
        {
            get { return _cada; }
            set
            {
                _cada = value;
                OnPropertyChanged("cada");
            }
        }

        private int _diames;
        public int diames
        {
            get { return _diames; }
            set
            {
                _diames = value;
                OnPropertyChanged("diames");
            }
        }

        /// <summary>
        /// mes is nullable, so a configuration can leave it unset, while diames is non-nullable and
        /// always carries a value.
        /// </summary>
        private Nullable<int> _mes;
        public Nullable<int> mes
        {
            get { return _mes; }
            set
            {
                _mes = value;
                OnPropertyChanged("mes");
            }
        }

        /// <summary>
        /// No setter enforces that fechadesde comes before fechahasta, and both start at
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _fechadesde;
        public DateTime fechadesde
        {
            get { return _fechadesde; }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }

        private DateTime _fechahasta;
        public DateTime fechahasta
        {
            get { return _fechahasta; }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }

        private string _distribucionfact;
        public string distribucionfact
        {
            get { return _distribucionfact; }
            set
            {
                _distribucionfact = value;
                OnPropertyChanged("distribucionfact");
            }
        }

        /// <summary>
        /// This is a nullable key: when it is null, the fideprograma check receives null as the
        /// expected key.
        /// </summary>
        private Nullable<int> _fideprogramaID;
        public Nullable<int> fideprogramaID
        {
            get { return _fideprogramaID; }
            set
            {
                _fideprogramaID = value;
                OnPropertyChanged("fideprogramaID");
            }
        }

        /// <summary>
        /// tareteID, taricaID, tareteivaID and taretecreeID are string keys that their getters
        /// match against codigo. Three of them point at tarete rows, so each needs its own
        /// navigation.
        /// </summary>
        private string _tareteID;
        public string tareteID
        {
            get { return _tareteID; }
            set
            {
                _tareteID = value;
                OnPropertyChanged("tareteID");
            }
        }

        private string _taricaID;
        public string taricaID
        {
            get { return _taricaID; }
            set
            {
                _taricaID = value;
                OnPropertyChanged("taricaID");
            }
        }

        private string _tareteivaID;
        public string tareteivaID
        {
            get { return _tareteivaID; }
            set
            {
                _tareteivaID = value;
                OnPropertyChanged("tareteivaID");
            }
        }

        private string _observac;
        public string observac
        {
            get { return _observac; }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }

        private string _taretecreeID;
        public string taretecreeID
        {
            get { return _taretecreeID; }
            set
            {
                _taretecreeID = value;
                OnPropertyChanged("taretecreeID");
            }
        }

        private ICollection<favrecurrprogramacion> _favrecurrprogramaciones;
        public virtual ICollection<favrecurrprogramacion> favrecurrprogramaciones
        {
            // Read through Load every time with no key check, unlike the reference navigations.
            get { return LazyLoader.Load(this, ref _favrecurrprogramaciones, "favrecurrprogramaciones"); }
            set { _favrecurrprogramaciones = value; }
        }

        private condipago _condipago;
        public virtual condipago condipago
        {
            // Matched by codigo against the string condipagoID.
            get { if (!ShoudLoadNavigationProperty(_condipago?.codigo, condipagoID)) return _condipago; return LazyLoader.Load(this, ref _condipago, "condipago"); }
            set { _condipago = value; }
        }

        private favrecurrplantilla _favrecurrplantilla;
        public virtual favrecurrplantilla favrecurrplantilla
        {
            // The favrecurrplantilla type exposes favrecurrconfigprogramaciones, the inverse side
            // of this link.
            get { if (!ShoudLoadNavigationProperty(_favrecurrplantilla?.id, favrecurrplantillaID)) return _favrecurrplantilla; return LazyLoader.Load(this, ref _favrecurrplantilla, "favrecurrplantilla"); }
            set { _favrecurrplantilla = value; }
        }

        private fideprograma _fideprograma;
        public virtual fideprograma fideprograma
        {
            // With a null fideprogramaID and nothing cached, both values handed to the check are
            // null.
            get { if (!ShoudLoadNavigationProperty(_fideprograma?.id, fideprogramaID)) return _fideprograma; return LazyLoader.Load(this, ref _fideprograma, "fideprograma"); }
            set { _fideprograma = value; }
        }

        private tarete _tarete_tareteID;
        public virtual tarete tarete_tareteID
        {
            // Three tarete navigations share one target type. The name string passed to Load is
            // what tells them apart, so it must stay equal to each property's name.
            get { if (!ShoudLoadNavigationProperty(_tarete_tareteID?.codigo, tareteID)) return _tarete_tareteID; return LazyLoader.Load(this, ref _tarete_tareteID, "tarete_tareteID"); }
            set { _tarete_tareteID = value; }
        }

        private tarete _taretecree;
        public virtual tarete taretecree
        {
            get { if (!ShoudLoadNavigationProperty(_taretecree?.codigo, taretecreeID)) return _taretecree; return LazyLoader.Load(this, ref _taretecree, "taretecree"); }
            set { _taretecree = value; }
        }

        private tarete _tareteiva;
        public virtual tarete tareteiva
        {
            get { if (!ShoudLoadNavigationProperty(_tareteiva?.codigo, tareteivaID)) return _tareteiva; return LazyLoader.Load(this, ref _tareteiva, "tareteiva"); }
            set { _tareteiva = value; }
        }

        private tarica _tarica;
        public virtual tarica tarica
        {
            get { if (!ShoudLoadNavigationProperty(_tarica?.codigo, taricaID)) return _tarica; return LazyLoader.Load(this, ref _tarica, "tarica"); }
            set { _tarica = value; }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            // Passes the cached tercero's id and the string clienteID as the pair to compare.
            get { if (!ShoudLoadNavigationProperty(_tercero?.id, clienteID)) return _tercero; return LazyLoader.Load(this, ref _tercero, "tercero"); }
            set { _tercero = value; }
        }

        public favrecurrconfigprogramacion()
        {
            // When the lazy-load constructor is used, this runs before the delegate is stored,
            // because that constructor chains here first.
            this.favrecurrprogramaciones = new HashSet<favrecurrprogramacion>();
        }
    }
}
