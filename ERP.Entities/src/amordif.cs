/*
 * Holds one amount record: a decimal monto dated by fecha, moved from an origin account to a
 * destination account. It has optional cuota, meses, year and month values, plus references to two
 * terceros, a cost center, two areadatos and an empresa. Each reference is kept as a raw key
 * property plus a navigation property, and ShoudLoadNavigationProperty decides whether that
 * property calls the injected loader or returns its cached object. There are no collections, so
 * the parameterless constructor does nothing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ERP.Entities
{
    public class amordif : BindableBase
    {
        private int _id;
        private string _ctaorigen;
        private string _ctadestino;
        /// <summary>
        /// terceroID and terceroID2 are strings, matching the string id compared in the tercero
        /// navigations below, while the areadatos and empresa keys are ints.
        /// </summary>
        private string _terceroID;
        private string _terceroID2;
        private string _ccostoID;
        private decimal _monto;
        private DateTime _fecha;
        /// <summary>
        /// año, mes and anomes are stored separately, and nothing in this class keeps them
        /// consistent with each other or with fecha.
        /// </summary>
        private Nullable<int> _año;
        private Nullable<int> _mes;
        private Nullable<decimal> _cuota;
        private string _detalle;
        /// <summary>
        /// meses is a nullable decimal rather than an int, so fractional counts can be stored.
        /// cuota is also nullable and is not derived from monto here.
        /// </summary>
        private Nullable<decimal> _meses;
        private string _anomes;
        private string _uper;
        private int _areadatosID;
        private int _areadatosdestID;
        private int _empresaID;
        private areadatos _areadatos_areadatosID;
        private areadatos _areadatosdest;
        private ccosto _ccosto;
        private cuenta _cuenta_ctadestino;
        private cuenta _cuenta_ctaorigen;
        private empresa _empresa;
        private tercero _tercero_terceroID;
        private tercero _tercero_terceroID2;


        public amordif(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            // Like every scalar setter in this class, id passes a literal name to
            // OnPropertyChanged, and that literal must be updated if the property is renamed.
            set { _id = value; OnPropertyChanged( "id" ); }
        }
        public string ctaorigen
        {
            get { return _ctaorigen; }
            set { _ctaorigen = value; OnPropertyChanged( "ctaorigen" ); }
        }
        public string ctadestino
        {
            get { return _ctadestino; }
            set { _ctadestino = value; OnPropertyChanged( "ctadestino" ); }
        }
        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged( "terceroID" ); }
        }
        public string terceroID2
        {
            get { return _terceroID2; }
            set { _terceroID2 = value; OnPropertyChanged( "terceroID2" ); }
        }
        public string ccostoID
        {
            get { return _ccostoID; }
            set { _ccostoID = value; OnPropertyChanged( "ccostoID" ); }
        }
        public decimal monto
        {
            get { return _monto; }
            set { _monto = value; OnPropertyChanged( "monto" ); }
        }
        public DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged( "fecha" ); }
        }
        public Nullable<int> año
        {
            get { return _año; }
            set { _año = value; OnPropertyChanged( "año" ); }
        }
        public Nullable<int> mes
        {
            get { return _mes; }
            set { _mes = value; OnPropertyChanged( "mes" ); }
        }
        public Nullable<decimal> cuota
        {
            get { return _cuota; }
            set { _cuota = value; OnPropertyChanged( "cuota" ); }
        }
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged( "detalle" ); }
        }
        public Nullable<decimal> meses
        {
            get { return _meses; }
            set { _meses = value; OnPropertyChanged( "meses" ); }
        }
        public string anomes
        {
            get { return _anomes; }
            set { _anomes = value; OnPropertyChanged( "anomes" ); }
        }
        public string uper
        {
            get { return _uper; }
            set { _uper = value; OnPropertyChanged( "uper" ); }
        }
        public int areadatosID
        {
            get { return _areadatosID; }
            set { _areadatosID = value; OnPropertyChanged( "areadatosID" ); }
        }
        public int areadatosdestID
        {
            get { return _areadatosdestID; }
            set { _areadatosdestID = value; OnPropertyChanged( "areadatosdestID" ); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged( "empresaID" ); }
        }
        public virtual areadatos areadatos_areadatosID
        {
            // Two properties point at areadatos: this one is keyed by areadatosID and
            // areadatosdest by areadatosdestID. Each has its own backing field, so loading one
            // never fills the other.
            get { return ShoudLoadNavigationProperty(_areadatos_areadatosID?.id,areadatosID) ? LazyLoader.Load(this, ref _areadatos_areadatosID) : _areadatos_areadatosID; }
            set { _areadatos_areadatosID = value; }
        }
        public virtual areadatos areadatosdest
        {
            get { return ShoudLoadNavigationProperty(_areadatosdest?.id,areadatosdestID) ? LazyLoader.Load(this, ref _areadatosdest) : _areadatosdest; }
            set { _areadatosdest = value; }
        }
        public virtual ccosto ccosto
        {
            // Cost centers are matched on codigo rather than id. The cached ccosto's codigo, null
            // when none is cached, is checked against the string ccostoID.
            get { return ShoudLoadNavigationProperty(_ccosto?.codigo,ccostoID) ? LazyLoader.Load(this, ref _ccosto) : _ccosto; }
            set { _ccosto = value; }
        }
        public virtual cuenta cuenta_ctadestino
        {
            // Both account navigations compare codigo: the destination against ctadestino and the
            // origin against ctaorigen. Each caches into its own backing field.
            get { return ShoudLoadNavigationProperty(_cuenta_ctadestino?.codigo,ctadestino) ? LazyLoader.Load(this, ref _cuenta_ctadestino) : _cuenta_ctadestino; }
            set { _cuenta_ctadestino = value; }
        }
        public virtual cuenta cuenta_ctaorigen
        {
            get { return ShoudLoadNavigationProperty(_cuenta_ctaorigen?.codigo,ctaorigen) ? LazyLoader.Load(this, ref _cuenta_ctaorigen) : _cuenta_ctaorigen; }
            set { _cuenta_ctaorigen = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id,empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tercero tercero_terceroID
        {
            // Load runs only when ShoudLoadNavigationProperty accepts the cached tercero's id
            // together with terceroID. Otherwise the field is returned, even when it is null.
            get { return ShoudLoadNavigationProperty(_tercero_terceroID?.id,terceroID) ? LazyLoader.Load(this, ref _tercero_terceroID) : _tercero_terceroID; }
            set { _tercero_terceroID = value; }
        }
        public virtual tercero tercero_terceroID2
        {
            get { return ShoudLoadNavigationProperty(_tercero_terceroID2?.id,terceroID2) ? LazyLoader.Load(this, ref _tercero_terceroID2) : _tercero_terceroID2; }
            set { _tercero_terceroID2 = value; }
        }

        /// <summary>
        /// Nothing needs initializing because there are no collections. The lazyLoader constructor
        /// still chains to this one before storing its delegate.
        /// </summary>
        public amordif()
        {
        }
    }

}
