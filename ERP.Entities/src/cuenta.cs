/*
 * Holds one record as a change-notifying data object: scalar properties store a value and then
 * raise a notification, while navigation properties hand their backing field to a lazy-loading
 * delegate whenever they are read. The parameterless constructor fills the collection navigations
 * with empty HashSets, so those properties are non-null on a fresh object. The other constructor
 * runs that same setup first and then stores the loader delegate that the navigation getters use.
 * The empresa getter adds a check through ShoudLoadNavigationProperty before loading, comparing
 * the cached object's id with the empresaID scalar. ToString returns codigo.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    
    /// <summary>
    /// The class is not partial and does not declare OnPropertyChanged or
    /// ShoudLoadNavigationProperty, so both calls resolve to members inherited through
    /// BindableBase. Scalar setters rely on the first and the empresa getter relies on the second.
    /// </summary>
    public class cuenta: BindableBase
    {
        #region Primitive Properties
    
        /// <summary>
        /// Backing field for codigo and the value that ToString returns. It stays null until
        /// assigned.
        /// </summary>
        private string _codigo;

        /// <summary>
        /// Because ToString returns this value, it is the text produced wherever a cuenta is
        /// formatted as a string, for example in interpolation or default list display. Changing it
        /// changes that text.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            // Each scalar setter follows the same two steps: store the value, then call
            // OnPropertyChanged with the property's name. The setter does no equality check of its
            // own, so assigning the current value again still makes the call.
            set
            {
                _codigo = value;
                // The name is passed as a string literal rather than derived from the member, so
                // renaming the property without editing this literal leaves listeners receiving
                // the old name.
                OnPropertyChanged("codigo");
            }
        }
    
        /// <summary>
        /// Plain string backing field with no link to any object. Nothing in this class resolves it
        /// to another cuenta or checks it against existing codigo values.
        /// </summary>
        private string _codigopadre;

        /// <summary>
        /// Kept independently of codigo. The setter accepts any string, including null or a value
        /// equal to this object's own codigo.
        /// </summary>
        public string codigopadre
        {
            get { return _codigopadre; }
            set
            {
                _codigopadre = value;
                OnPropertyChanged("codigopadre");
            }
        }
    
        /// <summary>
        /// Backing field for nombre, null on a new instance.
        /// </summary>
        private string _nombre;

        /// <summary>
        /// Not used by ToString, so setting it does not change how the object formats as text.
        /// </summary>
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
    
        /// <summary>
        /// Backing field for nat, null until assigned.
        /// </summary>
        private string _nat;

        /// <summary>
        /// Stored as free text: the setter accepts any string, including null and empty, with no
        /// check against a fixed set of values.
        /// </summary>
        public string nat
        {
            get { return _nat; }
            set
            {
                _nat = value;
                OnPropertyChanged("nat");
            }
        }
    
        /// <summary>
        /// The bool backing fields from here on default to false, so a new cuenta starts with every
        /// req* flag, reciproca, corriente and inactivo cleared.
        /// </summary>
        private bool _reqter;

        /// <summary>
        /// reqter and reqteracum are separate properties with separate setters. Neither setter
        /// reads or changes the other, so a caller can set reqteracum to true while reqter stays
        /// false.
        /// </summary>
        public bool reqter
        {
            get { return _reqter; }
            set
            {
                _reqter = value;
                OnPropertyChanged("reqter");
            }
        }
    
        /// <summary>
        /// Backing field for reqteracum, false by default.
        /// </summary>
        private bool _reqteracum;

        /// <summary>
        /// Raises its own notification only; listeners watching reqter are not told when this
        /// changes.
        /// </summary>
        public bool reqteracum
        {
            get { return _reqteracum; }
            set
            {
                _reqteracum = value;
                OnPropertyChanged("reqteracum");
            }
        }
    
        /// <summary>
        /// Backing field for reqcco, false on a new instance.
        /// </summary>
        private bool _reqcco;

        /// <summary>
        /// Like the other req* pairs, reqcco and reqccoacum are independent. Keeping any
        /// relationship between them is left to the callers that set them.
        /// </summary>
        public bool reqcco
        {
            get { return _reqcco; }
            set
            {
                _reqcco = value;
                OnPropertyChanged("reqcco");
            }
        }
    
        private bool _reqccoacum;

        /// <summary>
        /// Notifies under the name reqccoacum only. Code reacting to the pair must listen for both
        /// names.
        /// </summary>
        public bool reqccoacum
        {
            get { return _reqccoacum; }
            set
            {
                _reqccoacum = value;
                OnPropertyChanged("reqccoacum");
            }
        }
    
        private bool _reqdoc;

        /// <summary>
        /// reqdoc and reqdocacum follow the same independent-pair layout as the flags above.
        /// </summary>
        public bool reqdoc
        {
            get { return _reqdoc; }
            set
            {
                _reqdoc = value;
                OnPropertyChanged("reqdoc");
            }
        }
    
        private bool _reqdocacum;

        /// <summary>
        /// Stores and notifies without reading reqdoc.
        /// </summary>
        public bool reqdocacum
        {
            get { return _reqdocacum; }
            set
            {
                _reqdocacum = value;
                OnPropertyChanged("reqdocacum");
            }
        }
    
        private bool _reqcant;

        /// <summary>
        /// reqcant has no *acum partner in this class, unlike reqter, reqcco, reqdoc and reqart.
        /// </summary>
        public bool reqcant
        {
            get { return _reqcant; }
            set
            {
                _reqcant = value;
                OnPropertyChanged("reqcant");
            }
        }
    
        private bool _reqart;

        /// <summary>
        /// reqart pairs with reqartacum in the same independent way as the other flags.
        /// </summary>
        public bool reqart
        {
            get { return _reqart; }
            set
            {
                _reqart = value;
                OnPropertyChanged("reqart");
            }
        }
    
        private bool _reqartacum;

        /// <summary>
        /// Changing this flag does not touch reqart or any collection navigation.
        /// </summary>
        public bool reqartacum
        {
            get { return _reqartacum; }
            set
            {
                _reqartacum = value;
                OnPropertyChanged("reqartacum");
            }
        }
    
        private bool _reqref1;

        /// <summary>
        /// reqref1, reqref2 and reqref3 are three separate bools with no partner flags. Setting one
        /// never changes the others.
        /// </summary>
        public bool reqref1
        {
            get { return _reqref1; }
            set
            {
                _reqref1 = value;
                OnPropertyChanged("reqref1");
            }
        }
    
        private bool _reqref2;

        /// <summary>
        /// Notifies under reqref2 only.
        /// </summary>
        public bool reqref2
        {
            get { return _reqref2; }
            set
            {
                _reqref2 = value;
                OnPropertyChanged("reqref2");
            }
        }
    
        private bool _reqref3;

        /// <summary>
        /// Notifies under reqref3 only.
        /// </summary>
        public bool reqref3
        {
            get { return _reqref3; }
            set
            {
                _reqref3 = value;
                OnPropertyChanged("reqref3");
            }
        }
    
        private bool _reciproca;

        /// <summary>
        /// Plain bool, false on a new instance. The setter changes no other state.
        /// </summary>
        public bool reciproca
        {
            get { return _reciproca; }
            set
            {
                _reciproca = value;
                OnPropertyChanged("reciproca");
            }
        }
    
        private bool _corriente;

        /// <summary>
        /// Plain bool, false on a new instance.
        /// </summary>
        public bool corriente
        {
            get { return _corriente; }
            set
            {
                _corriente = value;
                OnPropertyChanged("corriente");
            }
        }
    
        private bool _inactivo;

        /// <summary>
        /// Setting this flag only stores it and notifies. The object's collections and navigations
        /// are left unchanged, and nothing in this class refuses changes when it is true.
        /// </summary>
        public bool inactivo
        {
            get { return _inactivo; }
            set
            {
                _inactivo = value;
                OnPropertyChanged("inactivo");
            }
        }
    
        /// <summary>
        /// Byte array backing field, null on a new instance.
        /// </summary>
        private byte[] _versionfila;

        /// <summary>
        /// The setter stores the array reference it is given. Changing bytes inside that array
        /// later does not go through the setter, so no notification is raised for such an edit.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
    
        /// <summary>
        /// Backing field for creadopor, null until assigned.
        /// </summary>
        private string _creadopor;

        /// <summary>
        /// Nothing in this class fills this or fcreo automatically. They change only when a caller
        /// assigns them.
        /// </summary>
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
        /// Nullable date backing field, null on a new instance rather than DateTime.MinValue.
        /// </summary>
        private Nullable<System.DateTime> _fcreo;

        /// <summary>
        /// Readers must handle null: fcreo.Value throws InvalidOperationException when no date has
        /// been set.
        /// </summary>
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
    
        /// <summary>
        /// Backing field for modifipor, null on a new instance.
        /// </summary>
        private string _modifipor;

        /// <summary>
        /// Like creadopor, assigned by callers. The setter does not stamp fupdate when this
        /// changes.
        /// </summary>
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
    
        /// <summary>
        /// Nullable date backing field, null until set.
        /// </summary>
        private Nullable<System.DateTime> _fupdate;

        /// <summary>
        /// Independent of fcreo. The setter does not compare the two dates, so any pair of values,
        /// or null for either, is accepted.
        /// </summary>
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
    
        /// <summary>
        /// Nullable decimal backing field, null on a new instance rather than zero.
        /// </summary>
        private Nullable<decimal> _porinc;

        /// <summary>
        /// No range check is applied: negative values, zero and values above 100 are all stored as
        /// given. Null and 0 stay distinct, for example porinc == 0 is false while it is still
        /// null.
        /// </summary>
        public Nullable<decimal> porinc
        {
            get { return _porinc; }
            set
            {
                _porinc = value;
                OnPropertyChanged("porinc");
            }
        }
    
        /// <summary>
        /// Nullable int backing field, null on a new instance.
        /// </summary>
        private Nullable<int> _tiposaldo;

        /// <summary>
        /// Any int or null is accepted. This class does not map the number to a meaning or restrict
        /// it to a set of values.
        /// </summary>
        public Nullable<int> tiposaldo
        {
            get { return _tiposaldo; }
            set
            {
                _tiposaldo = value;
                OnPropertyChanged("tiposaldo");
            }
        }
    
        /// <summary>
        /// Backing field for flujoefectivo, null until assigned.
        /// </summary>
        private string _flujoefectivo;

        /// <summary>
        /// Free-text string. The setter does not check it against any list.
        /// </summary>
        public string flujoefectivo
        {
            get { return _flujoefectivo; }
            set
            {
                _flujoefectivo = value;
                OnPropertyChanged("flujoefectivo");
            }
        }
    
        /// <summary>
        /// Three-state flag backing field: null, true or false, starting at null.
        /// </summary>
        private Nullable<bool> _validasald;

        /// <summary>
        /// Because it is nullable, tests should be written as validasald == true or
        /// validasald.GetValueOrDefault(). A plain if (validasald) does not compile.
        /// </summary>
        public Nullable<bool> validasald
        {
            get { return _validasald; }
            set
            {
                _validasald = value;
                OnPropertyChanged("validasald");
            }
        }
    
        /// <summary>
        /// Three-state flag backing field, null on a new instance.
        /// </summary>
        private Nullable<bool> _novaldocr;

        /// <summary>
        /// Stored independently of validasald. Setting one never changes the other.
        /// </summary>
        public Nullable<bool> novaldocr
        {
            get { return _novaldocr; }
            set
            {
                _novaldocr = value;
                OnPropertyChanged("novaldocr");
            }
        }
    
        /// <summary>
        /// Plain bool backing field, false on a new instance.
        /// </summary>
        private bool _tienemenor;

        /// <summary>
        /// Held separately from the cajamenores collection. Adding to or clearing that collection
        /// does not update this flag, and setting the flag does not touch the collection.
        /// </summary>
        public bool tienemenor
        {
            get { return _tienemenor; }
            set
            {
                _tienemenor = value;
                OnPropertyChanged("tienemenor");
            }
        }
    
        /// <summary>
        /// Non-nullable int, so a new cuenta has empresaID 0 rather than null.
        /// </summary>
        private int _empresaID;

        /// <summary>
        /// This value is the third argument to ShoudLoadNavigationProperty in the empresa getter.
        /// Changing it can change whether the next read of empresa goes to the loader. Setting
        /// empresa does not update this number, and setting this number does not replace _empresa.
        /// </summary>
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
        /// Plain bool backing field, false on a new instance.
        /// </summary>
        private bool _esdiferenciafiscal;

        /// <summary>
        /// Stores and notifies like the other bools, with no effect on other properties.
        /// </summary>
        public bool esdiferenciafiscal
        {
            get { return _esdiferenciafiscal; }
            set
            {
                _esdiferenciafiscal = value;
                OnPropertyChanged("esdiferenciafiscal");
            }
        }
    
        /// <summary>
        /// Nullable int backing field, null on a new instance.
        /// </summary>
        private Nullable<int> _tipocuenta;

        /// <summary>
        /// Held independently of the cuentatipocuentas collection. Setting this number does not
        /// change that collection, and the collection does not update this value.
        /// </summary>
        public Nullable<int> tipocuenta
        {
            get { return _tipocuenta; }
            set
            {
                _tipocuenta = value;
                OnPropertyChanged("tipocuenta");
            }
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Single-object navigation. Unlike the collections, the constructors do not initialise it,
        /// so it stays null until set or loaded.
        /// </summary>
        private ctaimpuesto _ctaimpuesto;
        /// <summary>
        /// Unlike the empresa getter below, this getter calls the loader on every read, with no
        /// ShoudLoadNavigationProperty check first.
        /// </summary>
        public virtual ctaimpuesto ctaimpuesto
        {
            // The backing field is passed by ref, so Load can assign it. The getter returns
            // whatever Load returns. On an object made with the parameterless constructor, the
            // LazyLoader it is called on is null.
            get { return LazyLoader.Load(this, ref _ctaimpuesto); }
            // Navigation setters only store the reference. Unlike the scalar setters, they raise
            // no OnPropertyChanged notification.
            set { _ctaimpuesto = value; }
        }
    
        /// <summary>
        /// The two amordif collections have the same element type and are kept as separate sets.
        /// Adding an amordif to one does not add it to the other.
        /// </summary>
        private ICollection<amordif> _amordif_ctadestino;
        public virtual ICollection<amordif> amordif_ctadestino
        {
            // Each collection getter has the same shape: pass this and the backing field by ref to
            // Load and return its result, so reads go through the loader rather than straight to
            // the field.
            get { return LazyLoader.Load(this, ref _amordif_ctadestino); }
            // Replacing the collection swaps the whole set reference without notification. Any
            // code still holding the old set keeps working on that old set.
            set { _amordif_ctadestino = value; }
        }
    
        private ICollection<amordif> _amordif_ctaorigen;
        public virtual ICollection<amordif> amordif_ctaorigen
        {
            get { return LazyLoader.Load(this, ref _amordif_ctaorigen); }
            set { _amordif_ctaorigen = value; }
        }
    
        /// <summary>
        /// Starts as an empty HashSet from the constructor, so code can call Add or Count without a
        /// null check on a new object.
        /// </summary>
        private ICollection<articulo> _articulos;
        public virtual ICollection<articulo> articulos
        {
            get { return LazyLoader.Load(this, ref _articulos); }
            set { _articulos = value; }
        }
    
        /// <summary>
        /// The two atfctasperfilcontab collections share an element type but are filled
        /// independently. One object may appear in either, both or neither.
        /// </summary>
        private ICollection<atfctasperfilcontab> _atfctasperfilcontab_cuentacontrapartidaID;
        public virtual ICollection<atfctasperfilcontab> atfctasperfilcontab_cuentacontrapartidaID
        {
            get { return LazyLoader.Load(this, ref _atfctasperfilcontab_cuentacontrapartidaID); }
            set { _atfctasperfilcontab_cuentacontrapartidaID = value; }
        }
    
        private ICollection<atfctasperfilcontab> _atfctasperfilcontab_cuentaID;
        public virtual ICollection<atfctasperfilcontab> atfctasperfilcontab_cuentaID
        {
            get { return LazyLoader.Load(this, ref _atfctasperfilcontab_cuentaID); }
            set { _atfctasperfilcontab_cuentaID = value; }
        }
    
        /// <summary>
        /// Read through the loader like the other collections. This collection and the tienemenor
        /// flag are not synchronised.
        /// </summary>
        private ICollection<cajamenor> _cajamenores;
        public virtual ICollection<cajamenor> cajamenores
        {
            get { return LazyLoader.Load(this, ref _cajamenores); }
            set { _cajamenores = value; }
        }
    
        /// <summary>
        /// The two concepto collections are separate sets of the same type. Code that needs every
        /// related concepto must read and combine both.
        /// </summary>
        private ICollection<concepto> _conceptos_cuenta2ID;
        public virtual ICollection<concepto> conceptos_cuenta2ID
        {
            get { return LazyLoader.Load(this, ref _conceptos_cuenta2ID); }
            set { _conceptos_cuenta2ID = value; }
        }
    
        private ICollection<concepto> _conceptos_cuentaID;
        public virtual ICollection<concepto> conceptos_cuentaID
        {
            get { return LazyLoader.Load(this, ref _conceptos_cuentaID); }
            set { _conceptos_cuentaID = value; }
        }
    
        /// <summary>
        /// The property shares its name with its element type, which is why the constructor assigns
        /// it through this.
        /// </summary>
        private ICollection<conceptonov> _conceptonov;
        public virtual ICollection<conceptonov> conceptonov
        {
            get { return LazyLoader.Load(this, ref _conceptonov); }
            set { _conceptonov = value; }
        }
    
        /// <summary>
        /// Property and element type are both named ctas, handled in the constructor with the this.
        /// prefix.
        /// </summary>
        private ICollection<ctas> _ctas;
        public virtual ICollection<ctas> ctas
        {
            get { return LazyLoader.Load(this, ref _ctas); }
            set { _ctas = value; }
        }
    
        /// <summary>
        /// The credit-side and debit-side ctasconceptonomi collections are independent sets of the
        /// same type. Moving an item between them needs a Remove from one and an Add to the other.
        /// </summary>
        private ICollection<ctasconceptonomi> _ctasconceptonomis_ctacreditoID;
        public virtual ICollection<ctasconceptonomi> ctasconceptonomis_ctacreditoID
        {
            get { return LazyLoader.Load(this, ref _ctasconceptonomis_ctacreditoID); }
            set { _ctasconceptonomis_ctacreditoID = value; }
        }
    
        private ICollection<ctasconceptonomi> _ctasconceptonomis_ctadebitoID;
        public virtual ICollection<ctasconceptonomi> ctasconceptonomis_ctadebitoID
        {
            get { return LazyLoader.Load(this, ref _ctasconceptonomis_ctadebitoID); }
            set { _ctasconceptonomis_ctadebitoID = value; }
        }
    
        /// <summary>
        /// Empty HashSet on a new object. Reads go through the loader.
        /// </summary>
        private ICollection<ctasflu> _ctasflus;
        public virtual ICollection<ctasflu> ctasflus
        {
            get { return LazyLoader.Load(this, ref _ctasflus); }
            set { _ctasflus = value; }
        }
    
        /// <summary>
        /// Two ctasingredev collections of the same type, each with its own backing field and its
        /// own Load call.
        /// </summary>
        private ICollection<ctasingredev> _ctasingredev_ctadevvenID;
        public virtual ICollection<ctasingredev> ctasingredev_ctadevvenID
        {
            get { return LazyLoader.Load(this, ref _ctasingredev_ctadevvenID); }
            set { _ctasingredev_ctadevvenID = value; }
        }
    
        private ICollection<ctasingredev> _ctasingredev_ctaingreID;
        public virtual ICollection<ctasingredev> ctasingredev_ctaingreID
        {
            get { return LazyLoader.Load(this, ref _ctasingredev_ctaingreID); }
            set { _ctasingredev_ctaingreID = value; }
        }
    
        /// <summary>
        /// Separate from the tipocuenta scalar. Neither is derived from the other.
        /// </summary>
        private ICollection<cuentatipocuenta> _cuentatipocuentas;
        public virtual ICollection<cuentatipocuenta> cuentatipocuentas
        {
            get { return LazyLoader.Load(this, ref _cuentatipocuentas); }
            set { _cuentatipocuentas = value; }
        }
    
        /// <summary>
        /// Six deprecia collections follow, all of the same element type. Each is a distinct set,
        /// and they are not merged anywhere in this class.
        /// </summary>
        private ICollection<deprecia> _deprecias_ctaactivofijoID;
        public virtual ICollection<deprecia> deprecias_ctaactivofijoID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctaactivofijoID); }
            set { _deprecias_ctaactivofijoID = value; }
        }
    
        private ICollection<deprecia> _deprecias_ctaajudepID;
        public virtual ICollection<deprecia> deprecias_ctaajudepID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctaajudepID); }
            set { _deprecias_ctaajudepID = value; }
        }
    
        /// <summary>
        /// The _ctaaju and _ctaajudep sets are distinct fields despite the similar names. Editing
        /// the wrong one leaves the other unchanged.
        /// </summary>
        private ICollection<deprecia> _deprecias_ctaajuID;
        public virtual ICollection<deprecia> deprecias_ctaajuID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctaajuID); }
            set { _deprecias_ctaajuID = value; }
        }
    
        private ICollection<deprecia> _deprecias_ctadepID;
        public virtual ICollection<deprecia> deprecias_ctadepID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctadepID); }
            set { _deprecias_ctadepID = value; }
        }
    
        /// <summary>
        /// _ctagasto2ID and _ctagastoID are two different sets of deprecia, initialised separately
        /// in the constructor.
        /// </summary>
        private ICollection<deprecia> _deprecias_ctagasto2ID;
        public virtual ICollection<deprecia> deprecias_ctagasto2ID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctagasto2ID); }
            set { _deprecias_ctagasto2ID = value; }
        }
    
        private ICollection<deprecia> _deprecias_ctagastoID;
        public virtual ICollection<deprecia> deprecias_ctagastoID
        {
            get { return LazyLoader.Load(this, ref _deprecias_ctagastoID); }
            set { _deprecias_ctagastoID = value; }
        }
    
        /// <summary>
        /// Empty set on a new instance. Load decides what a read returns once a loader is present.
        /// </summary>
        private ICollection<documento> _documentos;
        public virtual ICollection<documento> documentos
        {
            get { return LazyLoader.Load(this, ref _documentos); }
            set { _documentos = value; }
        }
    
        /// <summary>
        /// Two empresa collections sit here alongside the single empresa navigation below. Those
        /// three members are unrelated in this class: adding to these sets does not set empresa or
        /// empresaID.
        /// </summary>
        private ICollection<empresa> _empresas_ctadtofinancliID;
        public virtual ICollection<empresa> empresas_ctadtofinancliID
        {
            get { return LazyLoader.Load(this, ref _empresas_ctadtofinancliID); }
            set { _empresas_ctadtofinancliID = value; }
        }
    
        private ICollection<empresa> _empresas_ctadtofinanprovID;
        public virtual ICollection<empresa> empresas_ctadtofinanprovID
        {
            get { return LazyLoader.Load(this, ref _empresas_ctadtofinanprovID); }
            set { _empresas_ctadtofinanprovID = value; }
        }
    
        /// <summary>
        /// Property and element type share the name extractob, hence the this. prefix in the
        /// constructor.
        /// </summary>
        private ICollection<extractob> _extractob;
        public virtual ICollection<extractob> extractob
        {
            get { return LazyLoader.Load(this, ref _extractob); }
            set { _extractob = value; }
        }
    
        private ICollection<formdiandet> _formdiandets;
        public virtual ICollection<formdiandet> formdiandets
        {
            get { return LazyLoader.Load(this, ref _formdiandets); }
            set { _formdiandets = value; }
        }
    
        /// <summary>
        /// Two fpago collections with the same element type, kept in separate HashSets.
        /// </summary>
        private ICollection<fpago> _fpagos_cuentaID;
        public virtual ICollection<fpago> fpagos_cuentaID
        {
            get { return LazyLoader.Load(this, ref _fpagos_cuentaID); }
            set { _fpagos_cuentaID = value; }
        }
    
        private ICollection<fpago> _fpagos_redondefectictagastoID;
        public virtual ICollection<fpago> fpagos_redondefectictagastoID
        {
            get { return LazyLoader.Load(this, ref _fpagos_redondefectictagastoID); }
            set { _fpagos_redondefectictagastoID = value; }
        }
    
        /// <summary>
        /// The grupoctas element type backs the largest group of collections in this class, each
        /// stored in its own field. A grupoctas object is not moved or copied between them by
        /// anything here.
        /// </summary>
        private ICollection<grupoctas> _grupoctas_ctadevvenexID;
        public virtual ICollection<grupoctas> grupoctas_ctadevvenexID
        {
            get { return LazyLoader.Load(this, ref _grupoctas_ctadevvenexID); }
            set { _grupoctas_ctadevvenexID = value; }
        }
    
        private ICollection<grupoctas> _grupoctas_ctagastodevcompID;
        public virtual ICollection<grupoctas> grupoctas_ctagastodevcompID
        {
            get { return LazyLoader.Load(this, ref _grupoctas_ctagastodevcompID); }
            set { _grupoctas_ctagastodevcompID = value; }
        }
    
        private ICollection<grupoctas> _grupoctas_ctaingredevcompID;
        public virtual ICollection<grupoctas> grupoctas_ctaingredevcompID
        {
            get { return LazyLoader.Load(this, ref _grupoctas_ctaingredevcompID); }
            set { _grupoctas_ctaingredevcompID = value; }
        }
    
        private ICollection<grupoctas> _grupoctas_ctaingrevenexID;
        public virtual ICollection<grupoctas> grupoctas_ctaingrevenexID
        {
            get { return LazyLoader.Load(this, ref _grupoctas_ctaingrevenexID); }
            set { _grupoctas_ctaingrevenexID = value; }
        }
    
        private ICollection<grupoctas> _grupoctas_ctapasivoestimadorecepcionordencompraID;
        public virtual ICollection<grupoctas> grupoctas_ctapasivoestimadorecepcionordencompraID
        {
            get { return LazyLoader.Load(this, ref _grupoctas_ctapasivoestimadorecepcionordencompraID); }
            set { _grupoctas_ctapasivoestimadorecepcionordencompraID = value; }
        }
    
        /// <summary>
        /// The gruposctas* sets from here on are also separate HashSets of grupoctas. HashSet uses
        /// the element's equality, so adding the same instance twice to one set keeps a single
        /// entry.
        /// </summary>
        private ICollection<grupoctas> _gruposctasadmin;
        public virtual ICollection<grupoctas> gruposctasadmin
        {
            get { return LazyLoader.Load(this, ref _gruposctasadmin); }
            set { _gruposctasadmin = value; }
        }
    
        private ICollection<grupoctas> _gruposctasaju;
        public virtual ICollection<grupoctas> gruposctasaju
        {
            get { return LazyLoader.Load(this, ref _gruposctasaju); }
            set { _gruposctasaju = value; }
        }
    
        private ICollection<grupoctas> _gruposctasajudep;
        public virtual ICollection<grupoctas> gruposctasajudep
        {
            get { return LazyLoader.Load(this, ref _gruposctasajudep); }
            set { _gruposctasajudep = value; }
        }
    
        private ICollection<grupoctas> _gruposctascesantiapagar;
        public virtual ICollection<grupoctas> gruposctascesantiapagar
        {
            get { return LazyLoader.Load(this, ref _gruposctascesantiapagar); }
            set { _gruposctascesantiapagar = value; }
        }
    
        private ICollection<grupoctas> _gruposctasconsumo;
        public virtual ICollection<grupoctas> gruposctasconsumo
        {
            get { return LazyLoader.Load(this, ref _gruposctasconsumo); }
            set { _gruposctasconsumo = value; }
        }
    
        private ICollection<grupoctas> _gruposctascostocom;
        public virtual ICollection<grupoctas> gruposctascostocom
        {
            get { return LazyLoader.Load(this, ref _gruposctascostocom); }
            set { _gruposctascostocom = value; }
        }
    
        private ICollection<grupoctas> _gruposctascostopro;
        public virtual ICollection<grupoctas> gruposctascostopro
        {
            get { return LazyLoader.Load(this, ref _gruposctascostopro); }
            set { _gruposctascostopro = value; }
        }
    
        private ICollection<grupoctas> _gruposctascostoven;
        public virtual ICollection<grupoctas> gruposctascostoven
        {
            get { return LazyLoader.Load(this, ref _gruposctascostoven); }
            set { _gruposctascostoven = value; }
        }
    
        private ICollection<grupoctas> _gruposctasdep;
        public virtual ICollection<grupoctas> gruposctasdep
        {
            get { return LazyLoader.Load(this, ref _gruposctasdep); }
            set { _gruposctasdep = value; }
        }
    
        private ICollection<grupoctas> _gruposctasdevcomp;
        public virtual ICollection<grupoctas> gruposctasdevcomp
        {
            get { return LazyLoader.Load(this, ref _gruposctasdevcomp); }
            set { _gruposctasdevcomp = value; }
        }
    
        private ICollection<grupoctas> _gruposctasgtodep;
        public virtual ICollection<grupoctas> gruposctasgtodep
        {
            get { return LazyLoader.Load(this, ref _gruposctasgtodep); }
            set { _gruposctasgtodep = value; }
        }
    
        /// <summary>
        /// gruposctasgtodep2 is a separate set from gruposctasgtodep, created separately in the
        /// constructor.
        /// </summary>
        private ICollection<grupoctas> _gruposctasgtodep2;
        public virtual ICollection<grupoctas> gruposctasgtodep2
        {
            get { return LazyLoader.Load(this, ref _gruposctasgtodep2); }
            set { _gruposctasgtodep2 = value; }
        }
    
        private ICollection<grupoctas> _gruposctasgtpadm;
        public virtual ICollection<grupoctas> gruposctasgtpadm
        {
            get { return LazyLoader.Load(this, ref _gruposctasgtpadm); }
            set { _gruposctasgtpadm = value; }
        }
    
        private ICollection<grupoctas> _gruposctasinterescesantiapagar;
        public virtual ICollection<grupoctas> gruposctasinterescesantiapagar
        {
            get { return LazyLoader.Load(this, ref _gruposctasinterescesantiapagar); }
            set { _gruposctasinterescesantiapagar = value; }
        }
    
        private ICollection<grupoctas> _gruposctasinvent;
        public virtual ICollection<grupoctas> gruposctasinvent
        {
            get { return LazyLoader.Load(this, ref _gruposctasinvent); }
            set { _gruposctasinvent = value; }
        }
    
        private ICollection<grupoctas> _gruposctasinvetran;
        public virtual ICollection<grupoctas> gruposctasinvetran
        {
            get { return LazyLoader.Load(this, ref _gruposctasinvetran); }
            set { _gruposctasinvetran = value; }
        }
    
        private ICollection<grupoctas> _gruposctasipocon;
        public virtual ICollection<grupoctas> gruposctasipocon
        {
            get { return LazyLoader.Load(this, ref _gruposctasipocon); }
            set { _gruposctasipocon = value; }
        }
    
        private ICollection<grupoctas> _gruposctasliquifinalpagar;
        public virtual ICollection<grupoctas> gruposctasliquifinalpagar
        {
            get { return LazyLoader.Load(this, ref _gruposctasliquifinalpagar); }
            set { _gruposctasliquifinalpagar = value; }
        }
    
        private ICollection<grupoctas> _gruposctasprimasporpagar;
        public virtual ICollection<grupoctas> gruposctasprimasporpagar
        {
            get { return LazyLoader.Load(this, ref _gruposctasprimasporpagar); }
            set { _gruposctasprimasporpagar = value; }
        }
    
        private ICollection<grupoctas> _gruposctasproduproceso;
        public virtual ICollection<grupoctas> gruposctasproduproceso
        {
            get { return LazyLoader.Load(this, ref _gruposctasproduproceso); }
            set { _gruposctasproduproceso = value; }
        }
    
        private ICollection<grupoctas> _gruposctassalariopagar;
        public virtual ICollection<grupoctas> gruposctassalariopagar
        {
            get { return LazyLoader.Load(this, ref _gruposctassalariopagar); }
            set { _gruposctassalariopagar = value; }
        }
    
        private ICollection<grupoctas> _gruposctasseparad;
        public virtual ICollection<grupoctas> gruposctasseparad
        {
            get { return LazyLoader.Load(this, ref _gruposctasseparad); }
            set { _gruposctasseparad = value; }
        }
    
        private ICollection<grupoctas> _gruposctasservic;
        public virtual ICollection<grupoctas> gruposctasservic
        {
            get { return LazyLoader.Load(this, ref _gruposctasservic); }
            set { _gruposctasservic = value; }
        }
    
        private ICollection<grupoctas> _gruposctasvacacionporpagar;
        public virtual ICollection<grupoctas> gruposctasvacacionporpagar
        {
            get { return LazyLoader.Load(this, ref _gruposctasvacacionporpagar); }
            set { _gruposctasvacacionporpagar = value; }
        }
    
        /// <summary>
        /// The two grupoctasfideprograma collections are independent sets of one element type.
        /// </summary>
        private ICollection<grupoctasfideprograma> _grupoctasfideprogramas_ctacostoinventariotransitoID;
        public virtual ICollection<grupoctasfideprograma> grupoctasfideprogramas_ctacostoinventariotransitoID
        {
            get { return LazyLoader.Load(this, ref _grupoctasfideprogramas_ctacostoinventariotransitoID); }
            set { _grupoctasfideprogramas_ctacostoinventariotransitoID = value; }
        }
    
        private ICollection<grupoctasfideprograma> _grupoctasfideprogramas_ctacostoventaprovisionadoID;
        public virtual ICollection<grupoctasfideprograma> grupoctasfideprogramas_ctacostoventaprovisionadoID
        {
            get { return LazyLoader.Load(this, ref _grupoctasfideprogramas_ctacostoventaprovisionadoID); }
            set { _grupoctasfideprogramas_ctacostoventaprovisionadoID = value; }
        }
    
        /// <summary>
        /// Property and element type share the name itart_aux. The constructor assigns it with
        /// this. for that reason.
        /// </summary>
        private ICollection<itart_aux> _itart_aux;
        public virtual ICollection<itart_aux> itart_aux
        {
            get { return LazyLoader.Load(this, ref _itart_aux); }
            set { _itart_aux = value; }
        }
    
        /// <summary>
        /// Separate from itart_aux. The two collections have different element types.
        /// </summary>
        private ICollection<itart> _itarts;
        public virtual ICollection<itart> itarts
        {
            get { return LazyLoader.Load(this, ref _itarts); }
            set { _itarts = value; }
        }
    
        /// <summary>
        /// Shares its name with its element type, like itart_aux.
        /// </summary>
        private ICollection<itcontab_aux> _itcontab_aux;
        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get { return LazyLoader.Load(this, ref _itcontab_aux); }
            set { _itcontab_aux = value; }
        }
    
        private ICollection<itcontab> _itcontabs;
        public virtual ICollection<itcontab> itcontabs
        {
            get { return LazyLoader.Load(this, ref _itcontabs); }
            set { _itcontabs = value; }
        }
    
        /// <summary>
        /// Two ittran collections share one element type and are loaded through separate Load calls
        /// on separate fields.
        /// </summary>
        private ICollection<ittran> _ittranes_cuentacontrapID;
        public virtual ICollection<ittran> ittranes_cuentacontrapID
        {
            get { return LazyLoader.Load(this, ref _ittranes_cuentacontrapID); }
            set { _ittranes_cuentacontrapID = value; }
        }
    
        private ICollection<ittran> _ittranes_cuentaID;
        public virtual ICollection<ittran> ittranes_cuentaID
        {
            get { return LazyLoader.Load(this, ref _ittranes_cuentaID); }
            set { _ittranes_cuentaID = value; }
        }
    
        private ICollection<itunegocio> _itunegocios;
        public virtual ICollection<itunegocio> itunegocios
        {
            get { return LazyLoader.Load(this, ref _itunegocios); }
            set { _itunegocios = value; }
        }
    
        /// <summary>
        /// Another member whose property name equals its element type name, handled with this. in
        /// the constructor.
        /// </summary>
        private ICollection<niifcuentamapxbrl> _niifcuentamapxbrl;
        public virtual ICollection<niifcuentamapxbrl> niifcuentamapxbrl
        {
            get { return LazyLoader.Load(this, ref _niifcuentamapxbrl); }
            set { _niifcuentamapxbrl = value; }
        }
    
        private ICollection<presupuesto> _presupuestos;
        public virtual ICollection<presupuesto> presupuestos
        {
            get { return LazyLoader.Load(this, ref _presupuestos); }
            set { _presupuestos = value; }
        }
    
        private ICollection<revelacion> _revelaciones;
        public virtual ICollection<revelacion> revelaciones
        {
            get { return LazyLoader.Load(this, ref _revelaciones); }
            set { _revelaciones = value; }
        }
    
        /// <summary>
        /// Named the same as its element type, saldos.
        /// </summary>
        private ICollection<saldos> _saldos;
        public virtual ICollection<saldos> saldos
        {
            get { return LazyLoader.Load(this, ref _saldos); }
            set { _saldos = value; }
        }
    
        /// <summary>
        /// Named the same as its element type, tarbomb.
        /// </summary>
        private ICollection<tarbomb> _tarbomb;
        public virtual ICollection<tarbomb> tarbomb
        {
            get { return LazyLoader.Load(this, ref _tarbomb); }
            set { _tarbomb = value; }
        }
    
        /// <summary>
        /// Two tarete collections of one element type, stored apart. An item's presence in one says
        /// nothing about the other.
        /// </summary>
        private ICollection<tarete> _taretes_cuentaID;
        public virtual ICollection<tarete> taretes_cuentaID
        {
            get { return LazyLoader.Load(this, ref _taretes_cuentaID); }
            set { _taretes_cuentaID = value; }
        }
    
        private ICollection<tarete> _taretes_cuentainversaID;
        public virtual ICollection<tarete> taretes_cuentainversaID
        {
            get { return LazyLoader.Load(this, ref _taretes_cuentainversaID); }
            set { _taretes_cuentainversaID = value; }
        }
    
        private ICollection<tarica> _taricas;
        public virtual ICollection<tarica> taricas
        {
            get { return LazyLoader.Load(this, ref _taricas); }
            set { _taricas = value; }
        }
    
        /// <summary>
        /// Eight tariva collections follow, each its own HashSet and Load call. Code needing all
        /// related tariva objects must read every one of them.
        /// </summary>
        private ICollection<tariva> _tarivas_ctagastoivaconsumoID;
        public virtual ICollection<tariva> tarivas_ctagastoivaconsumoID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctagastoivaconsumoID); }
            set { _tarivas_ctagastoivaconsumoID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivaasumidoID;
        public virtual ICollection<tariva> tarivas_ctaivaasumidoID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivaasumidoID); }
            set { _tarivas_ctaivaasumidoID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivacompraID;
        public virtual ICollection<tariva> tarivas_ctaivacompraID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivacompraID); }
            set { _tarivas_ctaivacompraID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivaconsumoID;
        public virtual ICollection<tariva> tarivas_ctaivaconsumoID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivaconsumoID); }
            set { _tarivas_ctaivaconsumoID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivadevcompraID;
        public virtual ICollection<tariva> tarivas_ctaivadevcompraID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivadevcompraID); }
            set { _tarivas_ctaivadevcompraID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivadevventaID;
        public virtual ICollection<tariva> tarivas_ctaivadevventaID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivadevventaID); }
            set { _tarivas_ctaivadevventaID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivaredencionID;
        public virtual ICollection<tariva> tarivas_ctaivaredencionID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivaredencionID); }
            set { _tarivas_ctaivaredencionID = value; }
        }
    
        private ICollection<tariva> _tarivas_ctaivaventaID;
        public virtual ICollection<tariva> tarivas_ctaivaventaID
        {
            get { return LazyLoader.Load(this, ref _tarivas_ctaivaventaID); }
            set { _tarivas_ctaivaventaID = value; }
        }
    
        /// <summary>
        /// Four tipodoc collections distinguished only by a trailing number. Each is initialised
        /// and loaded on its own.
        /// </summary>
        private ICollection<tipodoc> _tipodocs_ctaID1;
        public virtual ICollection<tipodoc> tipodocs_ctaID1
        {
            get { return LazyLoader.Load(this, ref _tipodocs_ctaID1); }
            set { _tipodocs_ctaID1 = value; }
        }
    
        private ICollection<tipodoc> _tipodocs_ctaID2;
        public virtual ICollection<tipodoc> tipodocs_ctaID2
        {
            get { return LazyLoader.Load(this, ref _tipodocs_ctaID2); }
            set { _tipodocs_ctaID2 = value; }
        }
    
        private ICollection<tipodoc> _tipodocs_ctaID3;
        public virtual ICollection<tipodoc> tipodocs_ctaID3
        {
            get { return LazyLoader.Load(this, ref _tipodocs_ctaID3); }
            set { _tipodocs_ctaID3 = value; }
        }
    
        private ICollection<tipodoc> _tipodocs_ctaID4;
        public virtual ICollection<tipodoc> tipodocs_ctaID4
        {
            get { return LazyLoader.Load(this, ref _tipodocs_ctaID4); }
            set { _tipodocs_ctaID4 = value; }
        }
    
        /// <summary>
        /// Cached single empresa object. It stays null until assigned or filled through the loader.
        /// </summary>
        private empresa _empresa;
        public virtual empresa empresa
        {
            // Unlike the other navigation getters, this one consults ShoudLoadNavigationProperty
            // first and may skip the loader entirely.
            get
            {
                // The second argument uses ?., so it is null whenever _empresa is null. For a
                // fresh object the call receives (null, null, 0), because empresaID defaults to 0.
                // For a cached empresa with id 5 and empresaID 5, it receives (that object, 5, 5).
                if (!ShoudLoadNavigationProperty(_empresa, _empresa?.id, empresaID))
                {
                    // Taken when the check returns false: the cached field is returned as is,
                    // possibly null, and the loader is not called.
                    return _empresa;
                }
                // Taken when the check returns true: the field is passed by ref to Load, which may
                // assign it, and Load's result is returned.
                return LazyLoader.Load(this, ref _empresa);
            }
            // Stores the object only. empresaID is not updated to match, so a later read compares
            // the new object's id against whatever empresaID already holds.
            set { _empresa = value; }
        }

        #endregion

        #region POCO Constructor
    
        /// <summary>
        /// Chains to the parameterless constructor, so every collection is created first and the
        /// loader is stored last. The HashSet assignments made during that setup go through the
        /// setters, which never call Load.
        /// </summary>
        public cuenta(Action<object, string> lazyLoader) : this()
        {
            // This is the only place the delegate is assigned. Afterwards every navigation getter
            // calls Load on it.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private with a private setter, so outside code cannot replace or clear the loader after
        /// construction. An object built without one keeps it null for its whole life.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
    
        #endregion

        #region POCO Constructor
    
        /// <summary>
        /// Leaves LazyLoader null and the two single-object navigations unset, but gives each
        /// collection navigation an empty HashSet, so reads of Count or calls to Add work
        /// immediately.
        /// </summary>
        public cuenta()
        {
            // Assignments go through the property setters, which only store the reference. No Load
            // call or notification happens during construction.
            amordif_ctadestino = new HashSet<amordif>();
            amordif_ctaorigen = new HashSet<amordif>();
            articulos = new HashSet<articulo>();
            atfctasperfilcontab_cuentacontrapartidaID = new HashSet<atfctasperfilcontab>();
            atfctasperfilcontab_cuentaID = new HashSet<atfctasperfilcontab>();
            cajamenores = new HashSet<cajamenor>();
            conceptos_cuenta2ID = new HashSet<concepto>();
            conceptos_cuentaID = new HashSet<concepto>();
            // The this. prefix appears on the members whose property name equals their element
            // type's name, such as conceptonov and ctas.
            this.conceptonov = new HashSet<conceptonov>();
            this.ctas = new HashSet<ctas>();
            ctasconceptonomis_ctacreditoID = new HashSet<ctasconceptonomi>();
            ctasconceptonomis_ctadebitoID = new HashSet<ctasconceptonomi>();
            ctasflus = new HashSet<ctasflu>();
            ctasingredev_ctadevvenID = new HashSet<ctasingredev>();
            ctasingredev_ctaingreID = new HashSet<ctasingredev>();
            cuentatipocuentas = new HashSet<cuentatipocuenta>();
            deprecias_ctaactivofijoID = new HashSet<deprecia>();
            deprecias_ctaajudepID = new HashSet<deprecia>();
            deprecias_ctaajuID = new HashSet<deprecia>();
            deprecias_ctadepID = new HashSet<deprecia>();
            deprecias_ctagasto2ID = new HashSet<deprecia>();
            deprecias_ctagastoID = new HashSet<deprecia>();
            documentos = new HashSet<documento>();
            empresas_ctadtofinancliID = new HashSet<empresa>();
            empresas_ctadtofinanprovID = new HashSet<empresa>();
            this.extractob = new HashSet<extractob>();
            formdiandets = new HashSet<formdiandet>();
            fpagos_cuentaID = new HashSet<fpago>();
            fpagos_redondefectictagastoID = new HashSet<fpago>();
            // The grupoctas sets are created in a different order from their declarations. Order
            // does not matter here, since each line only assigns its own field.
            gruposctasadmin = new HashSet<grupoctas>();
            gruposctasajudep = new HashSet<grupoctas>();
            gruposctasaju = new HashSet<grupoctas>();
            gruposctascesantiapagar = new HashSet<grupoctas>();
            gruposctasconsumo = new HashSet<grupoctas>();
            gruposctascostocom = new HashSet<grupoctas>();
            gruposctascostoven = new HashSet<grupoctas>();
            gruposctascostopro = new HashSet<grupoctas>();
            gruposctasdep = new HashSet<grupoctas>();
            gruposctasdevcomp = new HashSet<grupoctas>();
            grupoctas_ctadevvenexID = new HashSet<grupoctas>();
            grupoctas_ctagastodevcompID = new HashSet<grupoctas>();
            gruposctasgtpadm = new HashSet<grupoctas>();
            gruposctasgtodep2 = new HashSet<grupoctas>();
            gruposctasgtodep = new HashSet<grupoctas>();
            grupoctas_ctaingredevcompID = new HashSet<grupoctas>();
            grupoctas_ctaingrevenexID = new HashSet<grupoctas>();
            gruposctasinterescesantiapagar = new HashSet<grupoctas>();
            gruposctasinvent = new HashSet<grupoctas>();
            gruposctasinvetran = new HashSet<grupoctas>();
            gruposctasipocon = new HashSet<grupoctas>();
            gruposctasliquifinalpagar = new HashSet<grupoctas>();
            grupoctas_ctapasivoestimadorecepcionordencompraID = new HashSet<grupoctas>();
            gruposctasprimasporpagar = new HashSet<grupoctas>();
            gruposctasproduproceso = new HashSet<grupoctas>();
            gruposctassalariopagar = new HashSet<grupoctas>();
            gruposctasseparad = new HashSet<grupoctas>();
            gruposctasservic = new HashSet<grupoctas>();
            gruposctasvacacionporpagar = new HashSet<grupoctas>();
            grupoctasfideprogramas_ctacostoinventariotransitoID = new HashSet<grupoctasfideprograma>();
            grupoctasfideprogramas_ctacostoventaprovisionadoID = new HashSet<grupoctasfideprograma>();
            // itarts and itart_aux are distinct collections of different element types, each
            // created separately.
            itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            ittranes_cuentacontrapID = new HashSet<ittran>();
            ittranes_cuentaID = new HashSet<ittran>();
            itunegocios = new HashSet<itunegocio>();
            this.niifcuentamapxbrl = new HashSet<niifcuentamapxbrl>();
            presupuestos = new HashSet<presupuesto>();
            revelaciones = new HashSet<revelacion>();
            this.saldos = new HashSet<saldos>();
            this.tarbomb = new HashSet<tarbomb>();
            taretes_cuentaID = new HashSet<tarete>();
            taretes_cuentainversaID = new HashSet<tarete>();
            taricas = new HashSet<tarica>();
            tarivas_ctagastoivaconsumoID = new HashSet<tariva>();
            tarivas_ctaivaasumidoID = new HashSet<tariva>();
            tarivas_ctaivacompraID = new HashSet<tariva>();
            tarivas_ctaivaconsumoID = new HashSet<tariva>();
            tarivas_ctaivadevcompraID = new HashSet<tariva>();
            tarivas_ctaivadevventaID = new HashSet<tariva>();
            tarivas_ctaivaredencionID = new HashSet<tariva>();
            tarivas_ctaivaventaID = new HashSet<tariva>();
            // The four tipodoc sets are the last assignments. After this, only the lazyLoader
            // constructor, when used, still has a step left: storing the delegate.
            tipodocs_ctaID1 = new HashSet<tipodoc>();
            tipodocs_ctaID2 = new HashSet<tipodoc>();
            tipodocs_ctaID3 = new HashSet<tipodoc>();
            tipodocs_ctaID4 = new HashSet<tipodoc>();
        }
        #endregion

        /// <summary>
        /// Returns codigo directly, with no fallback to nombre or another value.
        /// </summary>
        public override string ToString()
        {
            // When codigo has not been set, this returns null, so string formatting of the object
            // yields an empty string.
            return codigo;
        }
    }
}
