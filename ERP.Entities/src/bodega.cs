/*
 * Holds one bodega row as a bindable object with sixteen scalar properties, each of whose setters
 * stores the field and calls OnPropertyChanged with the property name. Twenty collection
 * navigations and five reference navigations reach related rows through the LazyLoader delegate,
 * which only the one-argument constructor assigns. That constructor always runs the parameterless
 * one first, and that one fills every collection with an empty HashSet. The type refers to itself
 * twice: through bodega2, keyed by bodegapadre, and through the bodegahijas collection. Reference
 * getters ask ShoudLoadNavigationProperty before loading and otherwise return the cached field.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class bodega : BindableBase
    {
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// Foreign key text for bodega2; its getter pairs this value with the held bodega2's
        /// codigo.
        /// </summary>
        private string _bodegapadre;
        /// <summary>
        /// Foreign key text for the tercero navigation; its getter pairs it with the held tercero's
        /// id.
        /// </summary>
        private string _responsa;
        /// <summary>
        /// The array reference is stored as given, not copied, so later edits to its bytes raise no
        /// notification.
        /// </summary>
        private byte[] _versionfila;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        private bool _inactiva;
        /// <summary>
        /// Foreign key text for dpto, paired with the held dpto's codigo in that getter.
        /// </summary>
        private string _dptoID;
        /// <summary>
        /// Defaults to 0 until set, and 0 is then what the areadatos check receives. The same holds
        /// for empresaID below.
        /// </summary>
        private int _areadatosID;
        private int _empresaID;
        /// <summary>
        /// Plain text with no navigation attached; the setter only stores it and notifies.
        /// </summary>
        private string _usutraslada;
        private string _usurecibe;
        private string _direccion;
        private ICollection<artsmodelopre> _artsmodelopres;
        private ICollection<artspromo> _artspromos;
        private ICollection<bodega> _bodegahijas;
        private ICollection<documento_aux> _documento_aux_bodega2ID;
        private ICollection<documento_aux> _documento_aux_bodegaID;
        private ICollection<documento> _documentos_bodega2ID;
        private ICollection<documento> _documentos_bodegaID;
        private ICollection<invenfis> _invenfis;
        private ICollection<invenfisdet> _invenfisdets;
        private ICollection<itart_aux> _itart_aux;
        private ICollection<itart> _itarts;
        private ICollection<itcontab_aux> _itcontab_aux;
        private ICollection<itcontab> _itcontabs;
        private ICollection<itemscambio> _itemscambios;
        private ICollection<itinvent> _itinvents;
        private ICollection<pda> _pdas;
        private ICollection<reglaart> _reglaarts;
        private ICollection<separado> _separados;
        private ICollection<tipodoc> _tipodocs_bodega2ID;
        private ICollection<tipodoc> _tipodocs_bodegaID;
        private areadatos _areadatos;
        private bodega _bodega2;
        private dpto _dpto;
        private empresa _empresa;
        private tercero _tercero;


        /// <summary>
        /// The this() call runs first, so all twenty collections are empty HashSets before
        /// LazyLoader is assigned. An object built with bodega() keeps a null LazyLoader.
        /// </summary>
        public bodega(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private, and assigned only by the constructor above. Every navigation getter calls Load
        /// on it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                // There is no equality check, so OnPropertyChanged is called even when the same
                // value is assigned again. The literal must be edited by hand if the property is
                // renamed.
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        public string bodegapadre
        {
            get { return _bodegapadre; }
            set
            {
                _bodegapadre = value;
                OnPropertyChanged("bodegapadre");
            }
        }
        public string responsa
        {
            get { return _responsa; }
            set
            {
                _responsa = value;
                OnPropertyChanged("responsa");
            }
        }
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        public DateTime? fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        public bool inactiva
        {
            get { return _inactiva; }
            set
            {
                _inactiva = value;
                OnPropertyChanged("inactiva");
            }
        }
        public string dptoID
        {
            get { return _dptoID; }
            set
            {
                _dptoID = value;
                OnPropertyChanged("dptoID");
            }
        }
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public string usutraslada
        {
            get { return _usutraslada; }
            set
            {
                _usutraslada = value;
                OnPropertyChanged("usutraslada");
            }
        }
        public string usurecibe
        {
            get { return _usurecibe; }
            set
            {
                _usurecibe = value;
                OnPropertyChanged("usurecibe");
            }
        }
        public string direccion
        {
            get { return _direccion; }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }
        /// <summary>
        /// Each collection getter calls Load on every read, with no key check. Each setter writes
        /// the backing field directly and raises no notification.
        /// </summary>
        public virtual ICollection<artsmodelopre> artsmodelopres
        {
            get => LazyLoader.Load(this, ref _artsmodelopres);
            set => _artsmodelopres = value;
        }
        public virtual ICollection<artspromo> artspromos
        {
            get => LazyLoader.Load(this, ref _artspromos);
            set => _artspromos = value;
        }
        /// <summary>
        /// Its element type is bodega itself, so a bodega can hold other bodega objects here.
        /// </summary>
        public virtual ICollection<bodega> bodegahijas
        {
            get => LazyLoader.Load(this, ref _bodegahijas);
            set => _bodegahijas = value;
        }
        /// <summary>
        /// Two collections share the documento_aux type and differ only by name. Each getter passes
        /// its own backing field, so a load fills only that one collection. The documento and
        /// tipodoc pairs below follow the same pattern.
        /// </summary>
        public virtual ICollection<documento_aux> documento_aux_bodega2ID
        {
            get => LazyLoader.Load(this, ref _documento_aux_bodega2ID);
            set => _documento_aux_bodega2ID = value;
        }
        public virtual ICollection<documento_aux> documento_aux_bodegaID
        {
            get => LazyLoader.Load(this, ref _documento_aux_bodegaID);
            set => _documento_aux_bodegaID = value;
        }
        public virtual ICollection<documento> documentos_bodega2ID
        {
            get => LazyLoader.Load(this, ref _documentos_bodega2ID);
            set => _documentos_bodega2ID = value;
        }
        public virtual ICollection<documento> documentos_bodegaID
        {
            get => LazyLoader.Load(this, ref _documentos_bodegaID);
            set => _documentos_bodegaID = value;
        }
        public virtual ICollection<invenfis> invenfis
        {
            get => LazyLoader.Load(this, ref _invenfis);
            set => _invenfis = value;
        }
        public virtual ICollection<invenfisdet> invenfisdets
        {
            get => LazyLoader.Load(this, ref _invenfisdets);
            set => _invenfisdets = value;
        }
        public virtual ICollection<itart_aux> itart_aux
        {
            get => LazyLoader.Load(this, ref _itart_aux);
            set => _itart_aux = value;
        }
        public virtual ICollection<itart> itarts
        {
            get => LazyLoader.Load(this, ref _itarts);
            set => _itarts = value;
        }
        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get => LazyLoader.Load(this, ref _itcontab_aux);
            set => _itcontab_aux = value;
        }
        public virtual ICollection<itcontab> itcontabs
        {
            get => LazyLoader.Load(this, ref _itcontabs);
            set => _itcontabs = value;
        }
        public virtual ICollection<itemscambio> itemscambios
        {
            get => LazyLoader.Load(this, ref _itemscambios);
            set => _itemscambios = value;
        }
        public virtual ICollection<itinvent> itinvents
        {
            get => LazyLoader.Load(this, ref _itinvents);
            set => _itinvents = value;
        }
        public virtual ICollection<pda> pdas
        {
            get => LazyLoader.Load(this, ref _pdas);
            set => _pdas = value;
        }
        public virtual ICollection<reglaart> reglaarts
        {
            get => LazyLoader.Load(this, ref _reglaarts);
            set => _reglaarts = value;
        }
        public virtual ICollection<separado> separados
        {
            get => LazyLoader.Load(this, ref _separados);
            set => _separados = value;
        }
        public virtual ICollection<tipodoc> tipodocs_bodega2ID
        {
            get => LazyLoader.Load(this, ref _tipodocs_bodega2ID);
            set => _tipodocs_bodega2ID = value;
        }
        public virtual ICollection<tipodoc> tipodocs_bodegaID
        {
            get => LazyLoader.Load(this, ref _tipodocs_bodegaID);
            set => _tipodocs_bodegaID = value;
        }
        public virtual areadatos areadatos
        {
            // The check gets _areadatos?.id, which is null when nothing is held, and areadatosID.
            // When it is true, Load fills _areadatos through the ref; otherwise the held entity is
            // returned.
            get { return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        public virtual bodega bodega2
        {
            // Pairs _bodega2?.codigo with bodegapadre, a string that may be null. The result
            // decides between loading through the delegate and returning the cached parent.
            get { return ShoudLoadNavigationProperty(_bodega2?.codigo, bodegapadre) ? LazyLoader.Load(this, ref _bodega2) : _bodega2; }
            // Stores the entity only. bodegapadre is not changed and no notification is raised, so
            // the next read pairs the new entity's codigo with the old key.
            set { _bodega2 = value; }
        }
        public virtual dpto dpto
        {
            get { return ShoudLoadNavigationProperty(_dpto?.codigo, dptoID) ? LazyLoader.Load(this, ref _dpto) : _dpto; }
            set { _dpto = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tercero tercero
        {
            // Unlike the other references, this pairs the held tercero's id with responsa, not
            // with a field named after the navigation.
            get { return ShoudLoadNavigationProperty(_tercero?.id, responsa) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set { _tercero = value; }
        }
    
        public bodega()
        {
            // The assignments go through setters that only write fields, so LazyLoader is not
            // called. When this runs from the loader constructor, the delegate has not yet been
            // assigned.
            artsmodelopres = new HashSet<artsmodelopre>();
            artspromos = new HashSet<artspromo>();
            bodegahijas = new HashSet<bodega>();
            documentos_bodega2ID = new HashSet<documento>();
            documentos_bodegaID = new HashSet<documento>();
            documento_aux_bodega2ID = new HashSet<documento_aux>();
            documento_aux_bodegaID = new HashSet<documento_aux>();
            // The property shares its name with its element type, and the this. qualifier makes
            // the property the assignment target. The same applies to itart_aux and itcontab_aux.
            this.invenfis = new HashSet<invenfis>();
            invenfisdets = new HashSet<invenfisdet>();
            itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            itemscambios = new HashSet<itemscambio>();
            itinvents = new HashSet<itinvent>();
            pdas = new HashSet<pda>();
            reglaarts = new HashSet<reglaart>();
            separados = new HashSet<separado>();
            tipodocs_bodega2ID = new HashSet<tipodoc>();
            tipodocs_bodegaID = new HashSet<tipodoc>();

        }
    
        public override string ToString()
        {
            // Nulls concatenate as empty text. For example, codigo "B1" with nombre "Norte" gives
            // "B1 - Norte", and a null nombre gives "B1 - ".
            return codigo + " - " + nombre;
        }
    }
}
