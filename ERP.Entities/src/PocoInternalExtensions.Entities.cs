/*
 * Defines entity classes that notify listeners when their values change, each deriving from
 * BindableBase and backing every public property with a private field. Scalar setters store the
 * value and then raise OnPropertyChanged, passing the property's name as a string literal.
 * Navigation properties come in two forms. Single references ask ShoudLoadNavigationProperty
 * whether the cached object matches the current foreign key, and call LazyLoader.Load only when it
 * says a load is needed. Collections call LazyLoader.Load on every read. Each class takes its
 * loader delegate through a second constructor that chains to the parameterless one, so both ways
 * of building an instance run the same initialisation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
namespace ERP.Entities
{
    /// <summary>
    /// Holds a row of stored figures tied to an empresaID and a vendedorID string, with empresa and
    /// tercero references loaded on demand. The four decimal amounts are independent fields. No
    /// setter derives vrpendiente or pcumplimiento from vrobjetivo and vrcumplido, so callers must
    /// set each value they need.
    /// </summary>
    public class objvenresultado : BindableBase
    {
        public objvenresultado()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so anything that constructor sets up,
        /// such as the empty collections in other classes here, is in place before the delegate is
        /// stored.
        /// </summary>
        public objvenresultado(Action<object, string> lazyLoader) : this()
        {
            // The delegate is assigned after this() has run. The property setters never read
            // LazyLoader, so any collection seeding done through them in the parameterless
            // constructor works while LazyLoader is still null.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Loader delegate that the navigation getters hand to the Load extension. An instance
        /// built with the parameterless constructor keeps it null, because only the other
        /// constructor assigns it and nothing else in the class writes it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            // Setters assign and then notify without an equality check, so assigning the same
            // value again still raises PropertyChanged. The literal must equal the property name
            // exactly; after a rename, listeners would otherwise be told about a name that no
            // longer exists.
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>
        /// String key, so an instance that never had vendedorID set holds null, and that null is
        /// what the tercero getter passes to the load check.
        /// </summary>
        private string _vendedorID;
        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        private string _tipomedida;
        public string tipomedida
        {
            get { return _tipomedida; }
            set
            {
                _tipomedida = value;
                OnPropertyChanged("tipomedida");
            }
        }

        /// <summary>
        /// Not nullable: an instance whose fecha was never assigned reports DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _fecha;
        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        private string _nombreobjetivo;
        public string nombreobjetivo
        {
            get { return _nombreobjetivo; }
            set
            {
                _nombreobjetivo = value;
                OnPropertyChanged("nombreobjetivo");
            }
        }

        private string _nombrecumplido;
        public string nombrecumplido
        {
            get { return _nombrecumplido; }
            set
            {
                _nombrecumplido = value;
                OnPropertyChanged("nombrecumplido");
            }
        }

        private decimal _vrobjetivo;
        public decimal vrobjetivo
        {
            get { return _vrobjetivo; }
            set
            {
                _vrobjetivo = value;
                OnPropertyChanged("vrobjetivo");
            }
        }

        private decimal _vrcumplido;
        public decimal vrcumplido
        {
            get { return _vrcumplido; }
            set
            {
                _vrcumplido = value;
                OnPropertyChanged("vrcumplido");
            }
        }

        /// <summary>
        /// Stored, not computed. Changing vrobjetivo or vrcumplido leaves this value and
        /// pcumplimiento as they were, and each of the four raises only its own notification.
        /// </summary>
        private decimal _vrpendiente;
        public decimal vrpendiente
        {
            get { return _vrpendiente; }
            set
            {
                _vrpendiente = value;
                OnPropertyChanged("vrpendiente");
            }
        }

        private decimal _pcumplimiento;
        public decimal pcumplimiento
        {
            get { return _pcumplimiento; }
            set
            {
                _pcumplimiento = value;
                OnPropertyChanged("pcumplimiento");
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The ?. operator yields null when nothing is cached yet. With no cached empresa
                // and empresaID 5, for example, the check receives (null, 5). When the check
                // answers false, the cached field is returned untouched. Otherwise the field goes
                // by ref to Load, which may fill it in place, and Load's result is returned.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            // The setter only stores the reference. It raises no PropertyChanged and does not
            // update empresaID, so assigning an empresa whose id differs from empresaID leaves the
            // two out of step until the next get compares them.
            set { _empresa = value; }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            get
            {
                // Same check-then-load pattern, keyed by the string vendedorID against the cached
                // tercero's id.
                if (!ShoudLoadNavigationProperty(_tercero?.id, vendedorID))
                    return _tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set { _tercero = value; }
        }
    }

    /// <summary>
    /// Record with a name, a sale amount, a stage, an estimated close date and a next step, linked
    /// to campana, causperdioportu, crmentidad, origencontacto and tercero. campanaID and
    /// causperdioportuID are nullable and may stay unset. origencontactoID is a plain int and reads
    /// 0 until assigned.
    /// </summary>
    public class oportunidad : BindableBase
    {
        public oportunidad()
        {
        }

        public oportunidad(Action<object, string> lazyLoader) : this()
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

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private Nullable<int> _campanaID;
        public Nullable<int> campanaID
        {
            get { return _campanaID; }
            set
            {
                _campanaID = value;
                OnPropertyChanged("campanaID");
            }
        }

        private int _origencontactoID;
        public int origencontactoID
        {
            get { return _origencontactoID; }
            set
            {
                _origencontactoID = value;
                OnPropertyChanged("origencontactoID");
            }
        }

        private decimal _vrventa;
        public decimal vrventa
        {
            get { return _vrventa; }
            set
            {
                _vrventa = value;
                OnPropertyChanged("vrventa");
            }
        }

        private string _etapaventa;
        public string etapaventa
        {
            get { return _etapaventa; }
            set
            {
                _etapaventa = value;
                OnPropertyChanged("etapaventa");
            }
        }

        private Nullable<int> _causperdioportuID;
        public Nullable<int> causperdioportuID
        {
            get { return _causperdioportuID; }
            set
            {
                _causperdioportuID = value;
                OnPropertyChanged("causperdioportuID");
            }
        }

        /// <summary>
        /// Non-nullable, so an oportunidad built in code without a close date carries
        /// DateTime.MinValue here.
        /// </summary>
        private DateTime _festimacierre;
        public DateTime festimacierre
        {
            get { return _festimacierre; }
            set
            {
                _festimacierre = value;
                OnPropertyChanged("festimacierre");
            }
        }

        private string _siguientepaso;
        public string siguientepaso
        {
            get { return _siguientepaso; }
            set
            {
                _siguientepaso = value;
                OnPropertyChanged("siguientepaso");
            }
        }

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

        private campana _campana;
        public virtual campana campana
        {
            get
            {
                // campanaID is nullable, so both arguments to the check can be null. A fresh
                // instance with no campana cached and no key passes (null, null).
                if (!ShoudLoadNavigationProperty(_campana?.id, campanaID))
                    return _campana;
                return LazyLoader.Load(this, ref _campana, "campana");
            }
            set { _campana = value; }
        }

        private causperdioportu _causperdioportu;
        public virtual causperdioportu causperdioportu
        {
            get
            {
                // Nullable key like campanaID. A null causperdioportuID reaches the check as null
                // rather than 0.
                if (!ShoudLoadNavigationProperty(_causperdioportu?.id, causperdioportuID))
                    return _causperdioportu;
                return LazyLoader.Load(this, ref _causperdioportu, "causperdioportu");
            }
            set { _causperdioportu = value; }
        }

        private crmentidad _crmentidad;
        public virtual crmentidad crmentidad
        {
            get
            {
                // Compares the cached crmentidad's id with this entity's own id instead of a
                // separate foreign-key field. The link therefore depends on both rows sharing the
                // same key value, and changing id changes which crmentidad the check looks for.
                if (!ShoudLoadNavigationProperty(_crmentidad?.id, id))
                    return _crmentidad;
                return LazyLoader.Load(this, ref _crmentidad, "crmentidad");
            }
            set { _crmentidad = value; }
        }

        private origencontacto _origencontacto;
        public virtual origencontacto origencontacto
        {
            get
            {
                // origencontactoID is a non-nullable int, so an unset key reaches the check as 0.
                // The matching collection on the other side is origencontacto.oportunidades.
                if (!ShoudLoadNavigationProperty(_origencontacto?.id, origencontactoID))
                    return _origencontacto;
                return LazyLoader.Load(this, ref _origencontacto, "origencontacto");
            }
            set { _origencontacto = value; }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            get
            {
                // Here tercero is keyed by clienteID, while objvenresultado and pda key their
                // tercero by vendedorID. The name passed to Load is still "tercero" in all three.
                if (!ShoudLoadNavigationProperty(_tercero?.id, clienteID))
                    return _tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set { _tercero = value; }
        }

        /// <summary>
        /// Returns nombre unchanged, so an oportunidad without a name gives null rather than an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            return nombre;
        }
    }

    /// <summary>
    /// Entity with codigo, nombre and three int keys. grupoID has no navigation property in this
    /// class; only areadatos and empresa are loaded from their keys.
    /// </summary>
    public class orden : BindableBase
    {
        public orden()
        {
        }

        public orden(Action<object, string> lazyLoader) : this()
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

        private string _codigo;
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private int _grupoID;
        public int grupoID
        {
            get { return _grupoID; }
            set
            {
                _grupoID = value;
                OnPropertyChanged("grupoID");
            }
        }

        private int _areadatosID;
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private areadatos _areadatos;
        public virtual areadatos areadatos
        {
            get
            {
                // areadatosID is a non-nullable int. A new orden whose key was never set passes 0
                // to the check, together with null for the uncached reference.
                if (!ShoudLoadNavigationProperty(_areadatos?.id, areadatosID))
                    return _areadatos;
                return LazyLoader.Load(this, ref _areadatos, "areadatos");
            }
            set { _areadatos = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

    /// <summary>
    /// Lookup row per empresaID, holding an origen text. It owns three collections, clientes,
    /// oportunidades and prospectos. oportunidades matches the origencontactoID key shown in
    /// oportunidad.
    /// </summary>
    public class origencontacto : BindableBase
    {
        public origencontacto()
        {
            // The collections start as empty HashSets, so a new instance can be added to before
            // anything is loaded. The lazy-loading constructor reaches this code through this(),
            // so its instances start with the same empty sets in the backing fields.
            clientes = new HashSet<cliente>();
            oportunidades = new HashSet<oportunidad>();
            prospectos = new HashSet<prospecto>();
        }

        public origencontacto(Action<object, string> lazyLoader) : this()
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

        private string _origen;
        public string origen
        {
            get { return _origen; }
            set
            {
                _origen = value;
                OnPropertyChanged("origen");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<cliente> _clientes;
        public virtual ICollection<cliente> clientes
        {
            // Collection getters have no key check. Every read of clientes sends the backing field
            // by ref through LazyLoader.Load, including the first read right after the constructor
            // seeded it with an empty set.
            get { return LazyLoader.Load(this, ref _clientes, "clientes"); }
            set { _clientes = value; }
        }

        private ICollection<oportunidad> _oportunidades;
        public virtual ICollection<oportunidad> oportunidades
        {
            // Same unconditional load as clientes. Adding to the returned collection changes the
            // set held in _oportunidades, and no PropertyChanged is raised for the collection
            // itself.
            get { return LazyLoader.Load(this, ref _oportunidades, "oportunidades"); }
            set { _oportunidades = value; }
        }

        private ICollection<prospecto> _prospectos;
        public virtual ICollection<prospecto> prospectos
        {
            get { return LazyLoader.Load(this, ref _prospectos, "prospectos"); }
            set { _prospectos = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

    /// <summary>
    /// Record with codigo, nombre, a3 and number, plus the versionfila, creadopor, fcreo, modifipor
    /// and fupdate fields it shares with paramconfig. Its id is long, where most other classes here
    /// use int. It has two separate ties to empresa: the empresas collection and the single empresa
    /// reference keyed by empresaID.
    /// </summary>
    public class pais : BindableBase
    {
        public pais()
        {
            // Seeds dptos and empresas with empty HashSets, so Load receives a non-null field by
            // ref on the first read of either collection.
            dptos = new HashSet<dpto>();
            empresas = new HashSet<empresa>();
        }

        public pais(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private string _codigo;
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private byte[] _versionfila;
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                // Stores the array reference as given. Writing into the array's elements later
                // changes the stored value without a notification; only assigning a new array
                // raises PropertyChanged.
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }

        /// <summary>
        /// Nullable, so an instance keeps null here until a value is assigned, unlike the
        /// non-nullable DateTime fields of the other classes.
        /// </summary>
        private Nullable<DateTime> _fcreo;
        public Nullable<DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }

        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }

        private Nullable<DateTime> _fupdate;
        public Nullable<DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private long _id;
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _a3;
        public string a3
        {
            get { return _a3; }
            set
            {
                _a3 = value;
                OnPropertyChanged("a3");
            }
        }

        private string _number;
        public string number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("number");
            }
        }

        private ICollection<dpto> _dptos;
        public virtual ICollection<dpto> dptos
        {
            get { return LazyLoader.Load(this, ref _dptos, "dptos"); }
            set { _dptos = value; }
        }

        private ICollection<empresa> _empresas;
        public virtual ICollection<empresa> empresas
        {
            get { return LazyLoader.Load(this, ref _empresas, "empresas"); }
            set { _empresas = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The single empresa reference is checked against the int empresaID. This is
                // independent of the empresas collection, which is loaded by its own getter on
                // every read.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

    /// <summary>
    /// Pairs a string id with a string valor for an empresaID, carrying the same versionfila,
    /// creadopor, fcreo, modifipor and fupdate fields as pais. Its only navigation is empresa.
    /// </summary>
    public class paramconfig : BindableBase
    {
        public paramconfig()
        {
        }

        public paramconfig(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// id is a string here, so a new paramconfig holds null as its id rather than 0.
        /// </summary>
        private string _id;
        public string id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _valor;
        public string valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private byte[] _versionfila;
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }

        private Nullable<DateTime> _fcreo;
        public Nullable<DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }

        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }

        private Nullable<DateTime> _fupdate;
        public Nullable<DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

    /// <summary>
    /// Row with tipo, valor and nombreamigable, optionally tied to a formatodian through the
    /// nullable formatoID. It owns two separate formdiandet collections, named after columnaID and
    /// naturalezaID, and each is loaded under its own name.
    /// </summary>
    public class parammedios : BindableBase
    {
        public parammedios()
        {
            // Both collections start as empty HashSets of the same element type. They live in
            // different backing fields, so adding to one never shows up in the other.
            formdiandets_columnaID = new HashSet<formdiandet>();
            formdiandets_naturalezaID = new HashSet<formdiandet>();
        }

        public parammedios(Action<object, string> lazyLoader) : this()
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

        private string _tipo;
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        private string _valor;
        public string valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        private string _nombreamigable;
        public string nombreamigable
        {
            get { return _nombreamigable; }
            set
            {
                _nombreamigable = value;
                OnPropertyChanged("nombreamigable");
            }
        }

        private Nullable<int> _formatoID;
        public Nullable<int> formatoID
        {
            get { return _formatoID; }
            set
            {
                _formatoID = value;
                OnPropertyChanged("formatoID");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<formdiandet> _formdiandets_columnaID;
        public virtual ICollection<formdiandet> formdiandets_columnaID
        {
            // Passes the full suffixed property name to Load. Both collections hold formdiandet,
            // so this name and the ref field are what set them apart.
            get { return LazyLoader.Load(this, ref _formdiandets_columnaID, "formdiandets_columnaID"); }
            set { _formdiandets_columnaID = value; }
        }

        private ICollection<formdiandet> _formdiandets_naturalezaID;
        public virtual ICollection<formdiandet> formdiandets_naturalezaID
        {
            get { return LazyLoader.Load(this, ref _formdiandets_naturalezaID, "formdiandets_naturalezaID"); }
            set { _formdiandets_naturalezaID = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        private formatodian _formatodian;
        public virtual formatodian formatodian
        {
            get
            {
                // formatoID is nullable, so a parammedios with no formato passes null as the key
                // to the check.
                if (!ShoudLoadNavigationProperty(_formatodian?.id, formatoID))
                    return _formatodian;
                return LazyLoader.Load(this, ref _formatodian, "formatodian");
            }
            set { _formatodian = value; }
        }

        public override string ToString()
        {
            // A null tipo takes the nombreamigable branch. The match is
            // case-insensitive, so "Naturaleza" and "NATURALEZA" both take the valor branch. For
            // example, id 7 with tipo "naturaleza" and valor "D" gives "7 - D". Any other tipo
            // shows nombreamigable instead.
            if (this.tipo?.ToLower() == "naturaleza")
                return this.id.ToString() + " - " + this.valor;
            else
                return this.id.ToString() + " - " + this.nombreamigable;
        }
    }

    /// <summary>
    /// Record identified by codigo, with no id property, linked to a vendedor tercero, a bodega and
    /// an empresa, with a collection of pdatipodocgrupo rows and an enviadocsauto flag.
    /// </summary>
    public class pda : BindableBase
    {
        public pda()
        {
            pdatipodocgrupos = new HashSet<pdatipodocgrupo>();
        }

        public pda(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private string _codigo;
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private string _vendedorID;
        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        private bool _enviadocsauto;
        public bool enviadocsauto
        {
            get { return _enviadocsauto; }
            set
            {
                _enviadocsauto = value;
                OnPropertyChanged("enviadocsauto");
            }
        }

        private string _bodegaID;
        public string bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<pdatipodocgrupo> _pdatipodocgrupos;
        public virtual ICollection<pdatipodocgrupo> pdatipodocgrupos
        {
            // Loads on every read like the other collections. On the first read, Load receives the
            // HashSet created by the constructor.
            get { return LazyLoader.Load(this, ref _pdatipodocgrupos, "pdatipodocgrupos"); }
            set { _pdatipodocgrupos = value; }
        }

        private bodega _bodega;
        public virtual bodega bodega
        {
            get
            {
                // The bodega reference is matched on the cached bodega's codigo against the string
                // bodegaID, not on an id property.
                if (!ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID))
                    return _bodega;
                return LazyLoader.Load(this, ref _bodega, "bodega");
            }
            set { _bodega = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tercero?.id, vendedorID))
                    return _tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set { _tercero = value; }
        }

        public override string ToString()
        {
            // String concatenation turns a null part into an empty string. For example, codigo
            // "P1" with no nombre gives "P1 - ", and neither part set gives " - ".
            return this.codigo + " - " + this.nombre;
        }
    }

    /// <summary>
    /// Flat row of document, date, balance and amount fields, with a sincronizado flag and an
    /// action string. Only empresa has a navigation property. terceroID, vendedorID, cuentaID,
    /// sucursalID, areadatosID and docrelaID are stored as plain values and nothing is loaded from
    /// them.
    /// </summary>
    public class pdasaldoscxc : BindableBase
    {
        public pdasaldoscxc()
        {
        }

        public pdasaldoscxc(Action<object, string> lazyLoader) : this()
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

        private string _action;
        public string action
        {
            get { return _action; }
            set
            {
                _action = value;
                OnPropertyChanged("action");
            }
        }

        /// <summary>
        /// Defaults to false for a new instance. Nothing in this class sets it; callers assign it
        /// through the setter, which notifies like the other scalars.
        /// </summary>
        private bool _sincronizado;
        public bool sincronizado
        {
            get { return _sincronizado; }
            set
            {
                _sincronizado = value;
                OnPropertyChanged("sincronizado");
            }
        }

        private string _codpda;
        public string codpda
        {
            get { return _codpda; }
            set
            {
                _codpda = value;
                OnPropertyChanged("codpda");
            }
        }

        private string _tipo;
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        private string _numero;
        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }

        /// <summary>
        /// Nullable and without a navigation property, so docrelaID is only a stored number here.
        /// </summary>
        private Nullable<int> _docrelaID;
        public Nullable<int> docrelaID
        {
            get { return _docrelaID; }
            set
            {
                _docrelaID = value;
                OnPropertyChanged("docrelaID");
            }
        }

        private DateTime _fechadoc;
        public DateTime fechadoc
        {
            get { return _fechadoc; }
            set
            {
                _fechadoc = value;
                OnPropertyChanged("fechadoc");
            }
        }

        /// <summary>
        /// fechadoc and fechaven are non-nullable. A row built in code without them carries
        /// DateTime.MinValue in both.
        /// </summary>
        private DateTime _fechaven;
        public DateTime fechaven
        {
            get { return _fechaven; }
            set
            {
                _fechaven = value;
                OnPropertyChanged("fechaven");
            }
        }

        private string _cuentaID;
        public string cuentaID
        {
            get { return _cuentaID; }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }

        private string _terceroID;
        public string terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }

        private string _cuota;
        public string cuota
        {
            get { return _cuota; }
            set
            {
                _cuota = value;
                OnPropertyChanged("cuota");
            }
        }

        private decimal _saldo;
        public decimal saldo
        {
            get { return _saldo; }
            set
            {
                _saldo = value;
                OnPropertyChanged("saldo");
            }
        }

        private int _plazo;
        public int plazo
        {
            get { return _plazo; }
            set
            {
                _plazo = value;
                OnPropertyChanged("plazo");
            }
        }

        /// <summary>
        /// saldo, vrtotal, vrsubtotal and vriva are separate stored decimals. No setter keeps
        /// vrtotal equal to vrsubtotal plus vriva, or derives saldo from them.
        /// </summary>
        private decimal _vrtotal;
        public decimal vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }

        private decimal _vrsubtotal;
        public decimal vrsubtotal
        {
            get { return _vrsubtotal; }
            set
            {
                _vrsubtotal = value;
                OnPropertyChanged("vrsubtotal");
            }
        }

        private decimal _vriva;
        public decimal vriva
        {
            get { return _vriva; }
            set
            {
                _vriva = value;
                OnPropertyChanged("vriva");
            }
        }

        private string _numexterno;
        public string numexterno
        {
            get { return _numexterno; }
            set
            {
                _numexterno = value;
                OnPropertyChanged("numexterno");
            }
        }

        /// <summary>
        /// mora and plazo are stored ints. Neither is computed from fechadoc or fechaven in this
        /// class.
        /// </summary>
        private int _mora;
        public int mora
        {
            get { return _mora; }
            set
            {
                _mora = value;
                OnPropertyChanged("mora");
            }
        }

        private string _vendedorID;
        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        private string _sucursalID;
        public string sucursalID
        {
            get { return _sucursalID; }
            set
            {
                _sucursalID = value;
                OnPropertyChanged("sucursalID");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private int _areadatosID;
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The only lazy reference in this class, using the same empresa check as the
                // others: the cached id, or null, against empresaID, which is 0 until set.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

    /// <summary>
    /// Row pairing codpda, articuloID, bodegaID and a cantidad with a sincronizado flag, a nullable
    /// fupdate and an action string. Only empresa is navigable; articuloID and bodegaID are plain
    /// strings with no references loaded from them.
    /// </summary>
    public class pdasincrosaldosart : BindableBase
    {
        public pdasincrosaldosart()
        {
        }

        public pdasincrosaldosart(Action<object, string> lazyLoader) : this()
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

        private string _codpda;
        public string codpda
        {
            get { return _codpda; }
            set
            {
                _codpda = value;
                OnPropertyChanged("codpda");
            }
        }

        private string _articuloID;
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }

        /// <summary>
        /// Stored decimal, defaulting to 0 for a new instance. No setter here ties it to any other
        /// field.
        /// </summary>
        private decimal _cantidad;
        public decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }

        private string _bodegaID;
        public string bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }

        private bool _sincronizado;
        public bool sincronizado
        {
            get { return _sincronizado; }
            set
            {
                _sincronizado = value;
                OnPropertyChanged("sincronizado");
            }
        }

        /// <summary>
        /// Nullable, so it can stay null until assigned, unlike cantidad and the other non-nullable
        /// values in this class.
        /// </summary>
        private Nullable<DateTime> _fupdate;
        public Nullable<DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        private string _action;
        public string action
        {
            get { return _action; }
            set
            {
                _action = value;
                OnPropertyChanged("action");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // Same empresa check as the other classes. A fresh instance with nothing cached
                // and empresaID never set passes (null, 0).
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    }

}
