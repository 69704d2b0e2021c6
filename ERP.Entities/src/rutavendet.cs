/*
 * Holds one customer stop on a route together with its order and its schedule. The schedule is
 * described by frequency and programming-type strings, weekday, week, day-of-month, minute and
 * interval numbers, a start and end date, and seven weekday flags. Every scalar setter raises a
 * notification through BindableBase. The constructor starts the rutavenprogramacion collection
 * empty, and its getter calls Load on every read. The route, company and customer references are
 * loaded only after comparing the held object's key with its ID property.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{

    public class rutavendet : BindableBase
    {
        public rutavendet()
        {
            // Seeded with an empty HashSet so that rutavenprogramacion objects can be added to a
            // new instance before any loading happens.
            rutavenprogramaciones = new HashSet<rutavenprogramacion>();
        }

        public rutavendet(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        /// <summary>
        /// A required key of the owning rutaven; it is also the value the rutaven getter compares
        /// against the held route's id.
        /// </summary>
        private int _rutavenID;
        private string _clienteID;
        /// <summary>
        /// An int here, while rutaentrega uses a decimal order; nothing in this class keeps the
        /// value unique within a route.
        /// </summary>
        private int _orden;
        /// <summary>
        /// frecuencia and tipoprogramacion are free strings held as given; they are not checked
        /// against the numeric schedule fields or the weekday flags.
        /// </summary>
        private string _frecuencia;
        /// <summary>
        /// diasemana, semana, diames, minutos and cada are plain numbers with no range check, so
        /// for instance a diames of 40 or a cada of 0 is stored unchanged.
        /// </summary>
        private short _diasemana;
        private short _semana;
        private int _empresaID;
        private string _tipoprogramacion;
        private int _minutos;
        private int _cada;
        /// <summary>
        /// Both dates are non-nullable, so new objects start at DateTime.MinValue; nothing here
        /// checks that fechafin comes after fechainicio.
        /// </summary>
        private System.DateTime _fechainicio;
        private System.DateTime _fechafin;
        /// <summary>
        /// Seven independent flags; any combination can be set, including all false, and nothing
        /// ties them to diasemana.
        /// </summary>
        private bool _lun;
        private bool _mar;
        private bool _mie;
        private bool _jue;
        private bool _vie;
        private bool _sab;
        private bool _dom;
        private int _diames;
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public int rutavenID 
        { 
            get{
                return _rutavenID;
            }
            set
            {
                _rutavenID = value;
                OnPropertyChanged("rutavenID");
            }
        }

        public string clienteID 
        { 
            get{
                return _clienteID;
            }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        public int orden 
        { 
            get{
                return _orden;
            }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }

        public string frecuencia 
        { 
            get{
                return _frecuencia;
            }
            set
            {
                _frecuencia = value;
                OnPropertyChanged("frecuencia");
            }
        }

        public short diasemana 
        { 
            get{
                return _diasemana;
            }
            set
            {
                _diasemana = value;
                OnPropertyChanged("diasemana");
            }
        }

        public short semana 
        { 
            get{
                return _semana;
            }
            set
            {
                _semana = value;
                OnPropertyChanged("semana");
            }
        }

        public int empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public string tipoprogramacion 
        { 
            get{
                return _tipoprogramacion;
            }
            set
            {
                _tipoprogramacion = value;
                OnPropertyChanged("tipoprogramacion");
            }
        }

        public int minutos 
        { 
            get{
                return _minutos;
            }
            set
            {
                _minutos = value;
                OnPropertyChanged("minutos");
            }
        }

        public int cada 
        { 
            get{
                return _cada;
            }
            set
            {
                _cada = value;
                OnPropertyChanged("cada");
            }
        }

        public System.DateTime fechainicio 
        { 
            get{
                return _fechainicio;
            }
            set
            {
                _fechainicio = value;
                OnPropertyChanged("fechainicio");
            }
        }

        public System.DateTime fechafin 
        { 
            get{
                return _fechafin;
            }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }

        public bool lun 
        { 
            get{
                return _lun;
            }
            set
            {
                _lun = value;
                OnPropertyChanged("lun");
            }
        }

        public bool mar 
        { 
            get{
                return _mar;
            }
            set
            {
                _mar = value;
                OnPropertyChanged("mar");
            }
        }

        public bool mie 
        { 
            get{
                return _mie;
            }
            set
            {
                _mie = value;
                OnPropertyChanged("mie");
            }
        }

        public bool jue 
        { 
            get{
                return _jue;
            }
            set
            {
                _jue = value;
                OnPropertyChanged("jue");
            }
        }

        public bool vie 
        { 
            get{
                return _vie;
            }
            set
            {
                _vie = value;
                OnPropertyChanged("vie");
            }
        }

        public bool sab 
        { 
            get{
                return _sab;
            }
            set
            {
                _sab = value;
                OnPropertyChanged("sab");
            }
        }

        public bool dom 
        { 
            get{
                return _dom;
            }
            set
            {
                _dom = value;
                OnPropertyChanged("dom");
            }
        }

        public int diames 
        { 
            get{
                return _diames;
            }
            set
            {
                _diames = value;
                OnPropertyChanged("diames");
            }
        }
        #endregion

        #region Navigation Properties
        private ICollection<rutavenprogramacion> _rutavenprogramaciones;
        public virtual ICollection<rutavenprogramacion> rutavenprogramaciones 
        { 
            get
            {
                // No key check comes before this call: every read goes through Load with the
                // backing field passed by ref.
                return LazyLoader.Load(this, ref _rutavenprogramaciones, "rutavenprogramaciones");
            }
            set
            {
                _rutavenprogramaciones = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

        /// <summary>
        /// The setter stores the object only; rutavenID is not updated from it, so the two can
        /// disagree until both are set.
        /// </summary>
        private rutaven _rutaven;
        public virtual rutaven rutaven 
        { 
            get
            {
                // Compares the held route's id with rutavenID; when the check fails, the held
                // route, possibly null, is returned as it is.
                if (this.ShoudLoadNavigationProperty(_rutaven?.id, this.rutavenID))
                   return LazyLoader.Load(this, ref _rutaven, "rutaven");
                return _rutaven;
            }
            set
            {
                _rutaven = value;
            }
        }

        private tercero _tercero;
        public virtual tercero tercero 
        { 
            get
            {
                // The customer is resolved as a tercero through clienteID, the same pairing the
                // rutaentrega tercero getter uses.
                if (this.ShoudLoadNavigationProperty(_tercero?.id, this.clienteID))
                   return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set
            {
                _tercero = value;
            }
        }
        #endregion

    }
}
