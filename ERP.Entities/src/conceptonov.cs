/*
 * Defines a bindable entity that holds one record's scalar values and its links to other entities;
 * every scalar setter stores the value and then raises OnPropertyChanged with the property's name.
 * Related entities are read through LazyLoader.Load, and for single references only when
 * ShoudLoadNavigationProperty approves the pair of cached key and foreign key. Construction always
 * runs the parameterless constructor first, which fills both collections with empty HashSets, and
 * the overload that takes a delegate then stores it as LazyLoader.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    public  class conceptonov: BindableBase
    {
        /// <summary>
        /// Scalar backing fields; in this class each is assigned only inside its own property's
        /// setter, so every change made through the class is followed by a notification.
        /// </summary>
        private int _id;
        private bool _liquidar;
        private string _tipo;
        private string _conceptonominaID;
        private decimal _valor;
        private decimal _valor2;
        private int _cada;
        private string _nominaID;
        private Nullable<int> _contratoID;
        private Nullable<int> _periodonomiID;
        private Nullable<System.DateTime> _fechadesde;
        private Nullable<System.DateTime> _fechahasta;
        private int _cuotas;
        private decimal _horas;
        private decimal _base;
        private decimal _porcen;
        private string _numero;
        private string _tipodocID;
        private decimal _horaslab;
        private Nullable<int> _docrelaID;
        private int _empresaID;
        private string _ncuota;
        private string _cuotadocr;
        private bool _automatica;
        private string _cuentaID;
        private decimal _horasfiscal;
        private decimal _diasfiscal;
        private string _nota;
        /// <summary>
        /// Collection backing fields; the parameterless constructor fills them with empty HashSets,
        /// so they are non-null after construction unless a setter later assigns null.
        /// </summary>
        private ICollection<horaslab> _horaslab_conceptonovID;
        private ICollection<itnomi> _itnomis;
        /// <summary>
        /// Reference backing fields; they change either through a setter or through
        /// LazyLoader.Load, which gets the field by ref and can replace it in place.
        /// </summary>
        private conceptonomina _conceptonomina;
        private contrato _contrato;
        private cuenta _cuenta;
        private documento _documento;
        private empresa _empresa;
        private nomina _nomina;
        private periodonomi _periodonomi;
        private tipodoc _tipodoc;
    
        /// <summary>
        /// Chains to this() before storing the delegate, so the collections are created before
        /// LazyLoader is set; the collection setters do not read LazyLoader, so this order works.
        /// </summary>
        public conceptonov(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Delegate taking an object and a string; it stays null when only the parameterless
        /// constructor runs, and every navigation getter below passes through it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            // The notified name is a string literal; renaming a property without changing its
            // literal leaves listeners on the new name without notifications.
            set { _id = value; OnPropertyChanged("id"); }
        }
        public bool liquidar
        {
            get { return _liquidar; }
            set { _liquidar = value; OnPropertyChanged("liquidar"); }
        }
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged("tipo"); }
        }
        public string conceptonominaID
        {
            get { return _conceptonominaID; }
            set { _conceptonominaID = value; OnPropertyChanged("conceptonominaID"); }
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }
        public decimal valor2
        {
            get { return _valor2; }
            set { _valor2 = value; OnPropertyChanged("valor2"); }
        }
        public int cada
        {
            get { return _cada; }
            set { _cada = value; OnPropertyChanged("cada"); }
        }
        public string nominaID
        {
            get { return _nominaID; }
            set { _nominaID = value; OnPropertyChanged("nominaID"); }
        }
        public Nullable<int> contratoID
        {
            get { return _contratoID; }
            set { _contratoID = value; OnPropertyChanged("contratoID"); }
        }
        public Nullable<int> periodonomiID
        {
            get { return _periodonomiID; }
            set { _periodonomiID = value; OnPropertyChanged("periodonomiID"); }
        }
        public Nullable<System.DateTime> fechadesde
        {
            get { return _fechadesde; }
            set { _fechadesde = value; OnPropertyChanged("fechadesde"); }
        }
        public Nullable<System.DateTime> fechahasta
        {
            get { return _fechahasta; }
            set { _fechahasta = value; OnPropertyChanged("fechahasta"); }
        }
        public int cuotas
        {
            get { return _cuotas; }
            set { _cuotas = value; OnPropertyChanged("cuotas"); }
        }
        public decimal horas
        {
            get { return _horas; }
            set { _horas = value; OnPropertyChanged("horas"); }
        }
        /// <summary>
        /// The @ only escapes the keyword, so the member's name is "base", which is exactly the
        /// string raised by the setter.
        /// </summary>
        public decimal @base
        {
            get { return _base; }
            set { _base = value; OnPropertyChanged("base"); }
        }
        public decimal porcen
        {
            get { return _porcen; }
            set { _porcen = value; OnPropertyChanged("porcen"); }
        }
        public string numero
        {
            get { return _numero; }
            set { _numero = value; OnPropertyChanged("numero"); }
        }
        public string tipodocID
        {
            get { return _tipodocID; }
            set { _tipodocID = value; OnPropertyChanged("tipodocID"); }
        }
        /// <summary>
        /// Decimal value, separate from the horaslab entities held in horaslab_conceptonovID below.
        /// </summary>
        public decimal horaslab
        {
            get { return _horaslab; }
            set { _horaslab = value; OnPropertyChanged("horaslab"); }
        }
        public Nullable<int> docrelaID
        {
            get { return _docrelaID; }
            set { _docrelaID = value; OnPropertyChanged("docrelaID"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        public string ncuota
        {
            get { return _ncuota; }
            set { _ncuota = value; OnPropertyChanged("ncuota"); }
        }
        public string cuotadocr
        {
            get { return _cuotadocr; }
            set { _cuotadocr = value; OnPropertyChanged("cuotadocr"); }
        }
        public bool automatica
        {
            get { return _automatica; }
            set { _automatica = value; OnPropertyChanged("automatica"); }
        }
        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }
        public decimal horasfiscal
        {
            get { return _horasfiscal; }
            set { _horasfiscal = value; OnPropertyChanged("horasfiscal"); }
        }
        public decimal diasfiscal
        {
            get { return _diasfiscal; }
            set { _diasfiscal = value; OnPropertyChanged("diasfiscal"); }
        }
        public string nota
        {
            get { return _nota; }
            set { _nota = value; OnPropertyChanged("nota"); }
        }
    
        /// <summary>
        /// Collection getters call LazyLoader.Load on every read, with no key check, and return
        /// whatever it returns; collection and reference setters store the value without raising a
        /// notification, unlike the scalar setters.
        /// </summary>
        public virtual ICollection<horaslab> horaslab_conceptonovID
        {
            get { return LazyLoader.Load(this, ref _horaslab_conceptonovID); }
            set { _horaslab_conceptonovID = value; }
        }
        public virtual ICollection<itnomi> itnomis
        {
            get { return LazyLoader.Load(this, ref _itnomis); }
            set { _itnomis = value; }
        }
        /// <summary>
        /// The getter passes the cached entity's key and the foreign key to
        /// ShoudLoadNavigationProperty; with nothing cached the null-conditional yields null, so
        /// the call receives (null, conceptonominaID). Load runs only when the check returns true;
        /// otherwise the cached field is returned as it is, even if it is null.
        /// </summary>
        public virtual conceptonomina conceptonomina
        {
            get { return ShoudLoadNavigationProperty(_conceptonomina?.codigo, conceptonominaID) ? LazyLoader.Load(this, ref _conceptonomina) : _conceptonomina; }
            set { _conceptonomina = value; }
        }
        /// <summary>
        /// Keys are paired by type: int id with nullable contratoID here, while conceptonomina,
        /// cuenta, nomina and tipodoc pair a string codigo with a string ID.
        /// </summary>
        public virtual contrato contrato
        {
            get { return ShoudLoadNavigationProperty(_contrato?.id, contratoID) ? LazyLoader.Load(this, ref _contrato) : _contrato; }
            set { _contrato = value; }
        }
        public virtual cuenta cuenta
        {
            get { return ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID) ? LazyLoader.Load(this, ref _cuenta) : _cuenta; }
            set { _cuenta = value; }
        }
        /// <summary>
        /// The foreign key for documento is docrelaID, not a field named after the type.
        /// </summary>
        public virtual documento documento
        {
            get { return ShoudLoadNavigationProperty(_documento?.id, docrelaID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        /// <summary>
        /// empresaID is a non-nullable int, so the check always receives a number for it, 0 when it
        /// was never set.
        /// </summary>
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual nomina nomina
        {
            get { return ShoudLoadNavigationProperty(_nomina?.codigo, nominaID) ? LazyLoader.Load(this, ref _nomina) : _nomina; }
            set { _nomina = value; }
        }
        public virtual periodonomi periodonomi
        {
            get { return ShoudLoadNavigationProperty(_periodonomi?.id, periodonomiID) ? LazyLoader.Load(this, ref _periodonomi) : _periodonomi; }
            set { _periodonomi = value; }
        }
        public virtual tipodoc tipodoc
        {
            get { return ShoudLoadNavigationProperty(_tipodoc?.codigo, tipodocID) ? LazyLoader.Load(this, ref _tipodoc) : _tipodoc; }
            set { _tipodoc = value; }
        }
    
        /// <summary>
        /// Assigns through the property setters, so the backing fields get the new sets while
        /// LazyLoader stays null until the other constructor sets it.
        /// </summary>
        public conceptonov()
        {
            horaslab_conceptonovID = new HashSet<horaslab>();
            itnomis = new HashSet<itnomi>();
        }
    }
}
