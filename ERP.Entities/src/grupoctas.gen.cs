/*
 * Holds one grupoctas record as a bindable object: a string id and nombre, 29 string keys that
 * each back a cuenta navigation property, plus ccostoID, empresaID, a few flag, numeric and audit
 * fields, and datosextra. Every primitive setter stores its value and then calls OnPropertyChanged
 * with the property's own name. Related records come through navigation getters that pass their
 * backing field by ref to LazyLoader.Load, using the delegate supplied to the loader constructor.
 * The five collection getters always call Load. The single-record getters first hand the cached
 * record's key and the stored foreign key to ShoudLoadNavigationProperty, and call Load only when
 * it returns true.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Constants;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using ERP.Entities.Extensions;

#region ERP.Entities

namespace ERP.Entities
{
    /// <summary>
    /// OnPropertyChanged and ShoudLoadNavigationProperty are called unqualified below but are not
    /// declared here, so they come from the BindableBase chain.
    /// </summary>
    public class grupoctas : BindableBase
    {
        #region Kernel

        /// <summary>
        /// Starts each of the five collection fields as an empty HashSet. The single-record fields
        /// are left null, and so is LazyLoader when this constructor is called on its own.
        /// </summary>
        public grupoctas()
        {
            // These assignments go through the collection setters, which store the set directly
            // without touching LazyLoader or OnPropertyChanged.
            artgrupoctasvigencias = new HashSet<artgrupoctasvigencia>();
            articulos = new HashSet<articulo>();
            ctasingredev = new HashSet<ctasingredev>();
            grupoctasfideprogramas = new HashSet<grupoctasfideprograma>();
            nominas = new HashSet<nomina>();
        }

        /// <summary>
        /// Concatenation turns a null part into empty text. For id "A1" and nombre null the result
        /// is "A1 - ", and for a null id with nombre "X" it is " - X".
        /// </summary>
        public override string ToString()
        {
            return id + " - " + nombre;
        }

        #endregion
        
        #region Lazy load

        /// <summary>
        /// Chains to the parameterless constructor first, so the empty collections already exist
        /// before the delegate is stored. This is the only place LazyLoader is assigned.
        /// </summary>
        public grupoctas(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private with no other writer. The getters reach it only through the Load extension,
        /// passing this instance, a ref to the backing field and the navigation name from nameof.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Primitive Properties

        /// <summary>
        /// String key of this record. grupoctasfideprograma compares its grupoctasID with this
        /// value before loading its grupoctas.
        /// </summary>
        private string _id;
        public string id
        {
            get { return _id; }
            // Stores first and notifies second, so anything OnPropertyChanged triggers sees the
            // new value. No equality check runs, so assigning the same value again still notifies.
            // Every setter below follows the same order.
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

        /// <summary>
        /// Key of a cuenta that the ctainvent getter compares with the cached cuenta's codigo.
        /// Changing it leaves _ctainvent as it is, so a cached cuenta for the old key stays until
        /// ShoudLoadNavigationProperty decides on the next read.
        /// </summary>
        private string _ctainventID;
        public string ctainventID
        {
            get { return _ctainventID; }
            set
            {
                _ctainventID = value;

                OnPropertyChanged("ctainventID");
            }
        }

        private string _ctacostovenID;
        public string ctacostovenID
        {
            get { return _ctacostovenID; }
            set
            {
                _ctacostovenID = value;

                OnPropertyChanged("ctacostovenID");
            }
        }

        private string _ctacostocomID;
        public string ctacostocomID
        {
            get { return _ctacostocomID; }
            set
            {
                _ctacostocomID = value;

                OnPropertyChanged("ctacostocomID");
            }
        }

        private string _ctadevcompID;
        public string ctadevcompID
        {
            get { return _ctadevcompID; }
            set
            {
                _ctadevcompID = value;

                OnPropertyChanged("ctadevcompID");
            }
        }

        /// <summary>
        /// Like the other cta…ID strings, nothing here checks it for null, empty text or an
        /// existing cuenta. The only use in this class is the key comparison in the matching
        /// getter.
        /// </summary>
        private string _ctacostproID;
        public string ctacostproID
        {
            get { return _ctacostproID; }
            set
            {
                _ctacostproID = value;

                OnPropertyChanged("ctacostproID");
            }
        }

        private string _ctaconsumoID;
        public string ctaconsumoID
        {
            get { return _ctaconsumoID; }
            set
            {
                _ctaconsumoID = value;

                OnPropertyChanged("ctaconsumoID");
            }
        }

        private string _ctaseparadID;
        public string ctaseparadID
        {
            get { return _ctaseparadID; }
            set
            {
                _ctaseparadID = value;

                OnPropertyChanged("ctaseparadID");
            }
        }

        private string _ctaipoconID;
        public string ctaipoconID
        {
            get { return _ctaipoconID; }
            set
            {
                _ctaipoconID = value;

                OnPropertyChanged("ctaipoconID");
            }
        }

        /// <summary>
        /// A bool that is false on a new instance. No getter or navigation in this class reads it.
        /// </summary>
        private bool _inveperio;
        public bool inveperio
        {
            get { return _inveperio; }
            set
            {
                _inveperio = value;

                OnPropertyChanged("inveperio");
            }
        }

        /// <summary>
        /// The setter keeps the array reference it is given. Changing bytes inside that array later
        /// raises no notification, because only assignment reaches OnPropertyChanged.
        /// </summary>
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

        /// <summary>
        /// creadopor, fcreo, modifipor and fupdate are ordinary settable fields. Nothing in this
        /// class fills them in on create or change.
        /// </summary>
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
        /// Nullable, so a new instance holds no value rather than DateTime.MinValue.
        /// grupoctasfideprograma.fupdate, by contrast, is non-nullable.
        /// </summary>
        private DateTime? _fcreo;
        public DateTime? fcreo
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

        private DateTime? _fupdate;
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;

                OnPropertyChanged("fupdate");
            }
        }

        private string _ctadepID;
        public string ctadepID
        {
            get { return _ctadepID; }
            set
            {
                _ctadepID = value;

                OnPropertyChanged("ctadepID");
            }
        }

        private string _ctaajuID;
        public string ctaajuID
        {
            get { return _ctaajuID; }
            set
            {
                _ctaajuID = value;

                OnPropertyChanged("ctaajuID");
            }
        }

        private string _ctagtodep2ID;
        public string ctagtodep2ID
        {
            get { return _ctagtodep2ID; }
            set
            {
                _ctagtodep2ID = value;

                OnPropertyChanged("ctagtodep2ID");
            }
        }

        private string _ctaajudepID;
        public string ctaajudepID
        {
            get { return _ctaajudepID; }
            set
            {
                _ctaajudepID = value;

                OnPropertyChanged("ctaajudepID");
            }
        }

        /// <summary>
        /// Free string. Nothing in this class restricts its values or links it to the numeric
        /// fields that follow.
        /// </summary>
        private string _clase;
        public string clase
        {
            get { return _clase; }
            set
            {
                _clase = value;

                OnPropertyChanged("clase");
            }
        }

        /// <summary>
        /// int that is 0 on a new instance. No range check, so negative values are stored as given.
        /// </summary>
        private int _meses;
        public int meses
        {
            get { return _meses; }
            set
            {
                _meses = value;

                OnPropertyChanged("meses");
            }
        }

        /// <summary>
        /// decimal that is 0m on a new instance. This class neither ties vrsalva to psalva nor
        /// checks the range of either.
        /// </summary>
        private decimal _vrsalva;
        public decimal vrsalva
        {
            get { return _vrsalva; }
            set
            {
                _vrsalva = value;

                OnPropertyChanged("vrsalva");
            }
        }

        private decimal _psalva;
        public decimal psalva
        {
            get { return _psalva; }
            set
            {
                _psalva = value;

                OnPropertyChanged("psalva");
            }
        }

        /// <summary>
        /// Another decimal with no range or scale check. Whatever is assigned is stored and
        /// notified as is.
        /// </summary>
        private decimal _porcegas2;
        public decimal porcegas2
        {
            get { return _porcegas2; }
            set
            {
                _porcegas2 = value;

                OnPropertyChanged("porcegas2");
            }
        }

        private string _ctagtodepID;
        public string ctagtodepID
        {
            get { return _ctagtodepID; }
            set
            {
                _ctagtodepID = value;

                OnPropertyChanged("ctagtodepID");
            }
        }

        private string _ctaadminID;
        public string ctaadminID
        {
            get { return _ctaadminID; }
            set
            {
                _ctaadminID = value;

                OnPropertyChanged("ctaadminID");
            }
        }

        private string _ctagtoadmID;
        public string ctagtoadmID
        {
            get { return _ctagtoadmID; }
            set
            {
                _ctagtoadmID = value;

                OnPropertyChanged("ctagtoadmID");
            }
        }

        private string _ctaservicID;
        public string ctaservicID
        {
            get { return _ctaservicID; }
            set
            {
                _ctaservicID = value;

                OnPropertyChanged("ctaservicID");
            }
        }

        /// <summary>
        /// The only string key here that points at a ccosto rather than a cuenta. The ccosto getter
        /// compares it with the cached ccosto's codigo.
        /// </summary>
        private string _ccostoID;
        public string ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;

                OnPropertyChanged("ccostoID");
            }
        }

        private string _ctasalariopagarID;
        public string ctasalariopagarID
        {
            get { return _ctasalariopagarID; }
            set
            {
                _ctasalariopagarID = value;

                OnPropertyChanged("ctasalariopagarID");
            }
        }

        /// <summary>
        /// Backs the ctaprimasporpagar navigation property, whose name differs from this key's.
        /// Look for ctaprimasporpagar, not ctaprimapagar, to find the getter that reads it.
        /// </summary>
        private string _ctaprimapagarID;
        public string ctaprimapagarID
        {
            get { return _ctaprimapagarID; }
            set
            {
                _ctaprimapagarID = value;

                OnPropertyChanged("ctaprimapagarID");
            }
        }

        /// <summary>
        /// Backs ctavacacionporpagar, not a property named ctavacacionpagar. The name mismatch
        /// matters when tracing which key drives which load.
        /// </summary>
        private string _ctavacacionpagarID;
        public string ctavacacionpagarID
        {
            get { return _ctavacacionpagarID; }
            set
            {
                _ctavacacionpagarID = value;

                OnPropertyChanged("ctavacacionpagarID");
            }
        }

        private string _ctacesantiapagarID;
        public string ctacesantiapagarID
        {
            get { return _ctacesantiapagarID; }
            set
            {
                _ctacesantiapagarID = value;

                OnPropertyChanged("ctacesantiapagarID");
            }
        }

        private string _ctainterescesantiapagarID;
        public string ctainterescesantiapagarID
        {
            get { return _ctainterescesantiapagarID; }
            set
            {
                _ctainterescesantiapagarID = value;

                OnPropertyChanged("ctainterescesantiapagarID");
            }
        }

        private string _ctaliquifinalpagarID;
        public string ctaliquifinalpagarID
        {
            get { return _ctaliquifinalpagarID; }
            set
            {
                _ctaliquifinalpagarID = value;

                OnPropertyChanged("ctaliquifinalpagarID");
            }
        }

        private string _ctaproduprocesoID;
        public string ctaproduprocesoID
        {
            get { return _ctaproduprocesoID; }
            set
            {
                _ctaproduprocesoID = value;

                OnPropertyChanged("ctaproduprocesoID");
            }
        }

        private string _ctainvetranID;
        public string ctainvetranID
        {
            get { return _ctainvetranID; }
            set
            {
                _ctainvetranID = value;

                OnPropertyChanged("ctainvetranID");
            }
        }

        /// <summary>
        /// int, so 0 on a new instance. The empresa getter compares it with the cached empresa's id
        /// rather than with a codigo.
        /// </summary>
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

        private string _ctaingredevcompID;
        public string ctaingredevcompID
        {
            get { return _ctaingredevcompID; }
            set
            {
                _ctaingredevcompID = value;

                OnPropertyChanged("ctaingredevcompID");
            }
        }

        private string _ctagastodevcompID;
        public string ctagastodevcompID
        {
            get { return _ctagastodevcompID; }
            set
            {
                _ctagastodevcompID = value;

                OnPropertyChanged("ctagastodevcompID");
            }
        }

        private string _ctaingrevenexID;
        public string ctaingrevenexID
        {
            get { return _ctaingrevenexID; }
            set
            {
                _ctaingrevenexID = value;

                OnPropertyChanged("ctaingrevenexID");
            }
        }

        private string _ctadevvenexID;
        public string ctadevvenexID
        {
            get { return _ctadevvenexID; }
            set
            {
                _ctadevvenexID = value;

                OnPropertyChanged("ctadevvenexID");
            }
        }

        /// <summary>
        /// Key for the ctapasivoestimadorecepcionordencompra getter. It follows the same
        /// compare-then-load rule as the other cuenta keys.
        /// </summary>
        private string _ctapasivoestimadorecepcionordencompraID;
        public string ctapasivoestimadorecepcionordencompraID
        {
            get { return _ctapasivoestimadorecepcionordencompraID; }
            set
            {
                _ctapasivoestimadorecepcionordencompraID = value;

                OnPropertyChanged("ctapasivoestimadorecepcionordencompraID");
            }
        }

        /// <summary>
        /// Plain string with no parsing or validation in this class. Any structure inside it is up
        /// to the code that reads it.
        /// </summary>
        private string _datosextra;
        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;

                OnPropertyChanged("datosextra");
            }
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Unlike the single-record getters, every read goes straight to LazyLoader.Load with no
        /// key check. The field is passed by ref so Load can replace it, and whatever Load returns
        /// is what the caller gets. The other four collections work the same way.
        /// </summary>
        private ICollection<artgrupoctasvigencia> _artgrupoctasvigencias;
        public virtual ICollection<artgrupoctasvigencia> artgrupoctasvigencias
        {
            get { return LazyLoader.Load(this, ref _artgrupoctasvigencias, nameof(artgrupoctasvigencias)); }
            // Assigns directly, bypassing both LazyLoader and OnPropertyChanged. Replacing the
            // constructor's empty set here is therefore silent.
            set { _artgrupoctasvigencias = value; }
        }
        private ICollection<articulo> _articulos;
        public virtual ICollection<articulo> articulos
        {
            get { return LazyLoader.Load(this, ref _articulos, nameof(articulos)); }
            set { _articulos = value; }
        }
        private ICollection<ctasingredev> _ctasingredev;
        public virtual ICollection<ctasingredev> ctasingredev
        {
            get { return LazyLoader.Load(this, ref _ctasingredev, nameof(ctasingredev)); }
            set { _ctasingredev = value; }
        }
        private ICollection<grupoctasfideprograma> _grupoctasfideprogramas;
        public virtual ICollection<grupoctasfideprograma> grupoctasfideprogramas
        {
            get { return LazyLoader.Load(this, ref _grupoctasfideprogramas, nameof(grupoctasfideprogramas)); }
            set { _grupoctasfideprogramas = value; }
        }
        private ICollection<nomina> _nominas;
        public virtual ICollection<nomina> nominas
        {
            get { return LazyLoader.Load(this, ref _nominas, nameof(nominas)); }
            set { _nominas = value; }
        }

        private ccosto _ccosto;
        public virtual ccosto ccosto
        {
            // With nothing cached, _ccosto?.codigo is null, so the check receives (null,
            // ccostoID). With a cached ccosto whose codigo is "A" and ccostoID "B", it receives
            // ("A", "B"). Load is called only on true; otherwise the cached field, possibly null,
            // is returned unchanged.
            get { return ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID) ? LazyLoader.Load(this, ref _ccosto, nameof(ccosto)) : _ccosto; }
            // Setting a ccosto does not write ccostoID, so the two can disagree until a later read
            // runs the check.
            set { _ccosto = value; }
        }

        private cuenta _ctaadmin;
        public virtual cuenta ctaadmin
        {
            // Same compare-then-load rule as ccosto, keyed by ctaadminID. Each cuenta property
            // below repeats it with its own ID field and nameof value.
            get { return ShoudLoadNavigationProperty(_ctaadmin?.codigo, ctaadminID) ? LazyLoader.Load(this, ref _ctaadmin, nameof(ctaadmin)) : _ctaadmin; }
            set { _ctaadmin = value; }
        }

        private cuenta _ctaaju;
        public virtual cuenta ctaaju
        {
            get { return ShoudLoadNavigationProperty(_ctaaju?.codigo, ctaajuID) ? LazyLoader.Load(this, ref _ctaaju, nameof(ctaaju)) : _ctaaju; }
            set { _ctaaju = value; }
        }

        private cuenta _ctaajudep;
        public virtual cuenta ctaajudep
        {
            get { return ShoudLoadNavigationProperty(_ctaajudep?.codigo, ctaajudepID) ? LazyLoader.Load(this, ref _ctaajudep, nameof(ctaajudep)) : _ctaajudep; }
            set { _ctaajudep = value; }
        }

        private cuenta _ctacesantiapagar;
        public virtual cuenta ctacesantiapagar
        {
            get { return ShoudLoadNavigationProperty(_ctacesantiapagar?.codigo, ctacesantiapagarID) ? LazyLoader.Load(this, ref _ctacesantiapagar, nameof(ctacesantiapagar)) : _ctacesantiapagar; }
            set { _ctacesantiapagar = value; }
        }

        private cuenta _ctaconsumo;
        public virtual cuenta ctaconsumo
        {
            get { return ShoudLoadNavigationProperty(_ctaconsumo?.codigo, ctaconsumoID) ? LazyLoader.Load(this, ref _ctaconsumo, nameof(ctaconsumo)) : _ctaconsumo; }
            set { _ctaconsumo = value; }
        }

        private cuenta _ctacostocom;
        public virtual cuenta ctacostocom
        {
            get { return ShoudLoadNavigationProperty(_ctacostocom?.codigo, ctacostocomID) ? LazyLoader.Load(this, ref _ctacostocom, nameof(ctacostocom)) : _ctacostocom; }
            set { _ctacostocom = value; }
        }

        private cuenta _ctacostoven;
        public virtual cuenta ctacostoven
        {
            get { return ShoudLoadNavigationProperty(_ctacostoven?.codigo, ctacostovenID) ? LazyLoader.Load(this, ref _ctacostoven, nameof(ctacostoven)) : _ctacostoven; }
            set { _ctacostoven = value; }
        }

        private cuenta _ctacostpro;
        public virtual cuenta ctacostpro
        {
            get { return ShoudLoadNavigationProperty(_ctacostpro?.codigo, ctacostproID) ? LazyLoader.Load(this, ref _ctacostpro, nameof(ctacostpro)) : _ctacostpro; }
            set { _ctacostpro = value; }
        }

        private cuenta _ctadep;
        public virtual cuenta ctadep
        {
            // Keyed by ctadepID. A cuenta assigned through the setter is kept only while
            // ShoudLoadNavigationProperty returns false for its codigo against ctadepID.
            get { return ShoudLoadNavigationProperty(_ctadep?.codigo, ctadepID) ? LazyLoader.Load(this, ref _ctadep, nameof(ctadep)) : _ctadep; }
            set { _ctadep = value; }
        }

        private cuenta _ctadevcomp;
        public virtual cuenta ctadevcomp
        {
            get { return ShoudLoadNavigationProperty(_ctadevcomp?.codigo, ctadevcompID) ? LazyLoader.Load(this, ref _ctadevcomp, nameof(ctadevcomp)) : _ctadevcomp; }
            set { _ctadevcomp = value; }
        }

        private cuenta _ctadevvenex;
        public virtual cuenta ctadevvenex
        {
            get { return ShoudLoadNavigationProperty(_ctadevvenex?.codigo, ctadevvenexID) ? LazyLoader.Load(this, ref _ctadevvenex, nameof(ctadevvenex)) : _ctadevvenex; }
            set { _ctadevvenex = value; }
        }

        private cuenta _ctagastodevcomp;
        public virtual cuenta ctagastodevcomp
        {
            get { return ShoudLoadNavigationProperty(_ctagastodevcomp?.codigo, ctagastodevcompID) ? LazyLoader.Load(this, ref _ctagastodevcomp, nameof(ctagastodevcomp)) : _ctagastodevcomp; }
            set { _ctagastodevcomp = value; }
        }

        private cuenta _ctagtoadm;
        public virtual cuenta ctagtoadm
        {
            get { return ShoudLoadNavigationProperty(_ctagtoadm?.codigo, ctagtoadmID) ? LazyLoader.Load(this, ref _ctagtoadm, nameof(ctagtoadm)) : _ctagtoadm; }
            set { _ctagtoadm = value; }
        }

        private cuenta _ctagtodep;
        public virtual cuenta ctagtodep
        {
            // ctagtodep and ctagtodep2 are separate fields with separate keys, so loading one
            // never fills the other.
            get { return ShoudLoadNavigationProperty(_ctagtodep?.codigo, ctagtodepID) ? LazyLoader.Load(this, ref _ctagtodep, nameof(ctagtodep)) : _ctagtodep; }
            set { _ctagtodep = value; }
        }

        private cuenta _ctagtodep2;
        public virtual cuenta ctagtodep2
        {
            get { return ShoudLoadNavigationProperty(_ctagtodep2?.codigo, ctagtodep2ID) ? LazyLoader.Load(this, ref _ctagtodep2, nameof(ctagtodep2)) : _ctagtodep2; }
            set { _ctagtodep2 = value; }
        }

        private cuenta _ctaingredevcomp;
        public virtual cuenta ctaingredevcomp
        {
            get { return ShoudLoadNavigationProperty(_ctaingredevcomp?.codigo, ctaingredevcompID) ? LazyLoader.Load(this, ref _ctaingredevcomp, nameof(ctaingredevcomp)) : _ctaingredevcomp; }
            set { _ctaingredevcomp = value; }
        }

        private cuenta _ctaingrevenex;
        public virtual cuenta ctaingrevenex
        {
            get { return ShoudLoadNavigationProperty(_ctaingrevenex?.codigo, ctaingrevenexID) ? LazyLoader.Load(this, ref _ctaingrevenex, nameof(ctaingrevenex)) : _ctaingrevenex; }
            set { _ctaingrevenex = value; }
        }

        private cuenta _ctainterescesantiapagar;
        public virtual cuenta ctainterescesantiapagar
        {
            get { return ShoudLoadNavigationProperty(_ctainterescesantiapagar?.codigo, ctainterescesantiapagarID) ? LazyLoader.Load(this, ref _ctainterescesantiapagar, nameof(ctainterescesantiapagar)) : _ctainterescesantiapagar; }
            set { _ctainterescesantiapagar = value; }
        }

        private cuenta _ctainvent;
        public virtual cuenta ctainvent
        {
            // nameof(ctainvent) passes the navigation name "ctainvent", not the key name
            // "ctainventID", to Load.
            get { return ShoudLoadNavigationProperty(_ctainvent?.codigo, ctainventID) ? LazyLoader.Load(this, ref _ctainvent, nameof(ctainvent)) : _ctainvent; }
            set { _ctainvent = value; }
        }

        private cuenta _ctainvetran;
        public virtual cuenta ctainvetran
        {
            get { return ShoudLoadNavigationProperty(_ctainvetran?.codigo, ctainvetranID) ? LazyLoader.Load(this, ref _ctainvetran, nameof(ctainvetran)) : _ctainvetran; }
            set { _ctainvetran = value; }
        }

        private cuenta _ctaipocon;
        public virtual cuenta ctaipocon
        {
            get { return ShoudLoadNavigationProperty(_ctaipocon?.codigo, ctaipoconID) ? LazyLoader.Load(this, ref _ctaipocon, nameof(ctaipocon)) : _ctaipocon; }
            set { _ctaipocon = value; }
        }

        private cuenta _ctaliquifinalpagar;
        public virtual cuenta ctaliquifinalpagar
        {
            get { return ShoudLoadNavigationProperty(_ctaliquifinalpagar?.codigo, ctaliquifinalpagarID) ? LazyLoader.Load(this, ref _ctaliquifinalpagar, nameof(ctaliquifinalpagar)) : _ctaliquifinalpagar; }
            set { _ctaliquifinalpagar = value; }
        }

        private cuenta _ctapasivoestimadorecepcionordencompra;
        public virtual cuenta ctapasivoestimadorecepcionordencompra
        {
            get { return ShoudLoadNavigationProperty(_ctapasivoestimadorecepcionordencompra?.codigo, ctapasivoestimadorecepcionordencompraID) ? LazyLoader.Load(this, ref _ctapasivoestimadorecepcionordencompra, nameof(ctapasivoestimadorecepcionordencompra)) : _ctapasivoestimadorecepcionordencompra; }
            set { _ctapasivoestimadorecepcionordencompra = value; }
        }

        private cuenta _ctaprimasporpagar;
        public virtual cuenta ctaprimasporpagar
        {
            // The key passed here is ctaprimapagarID, not a field named after this property.
            // Renaming either side must keep this pairing.
            get { return ShoudLoadNavigationProperty(_ctaprimasporpagar?.codigo, ctaprimapagarID) ? LazyLoader.Load(this, ref _ctaprimasporpagar, nameof(ctaprimasporpagar)) : _ctaprimasporpagar; }
            set { _ctaprimasporpagar = value; }
        }

        private cuenta _ctaproduproceso;
        public virtual cuenta ctaproduproceso
        {
            get { return ShoudLoadNavigationProperty(_ctaproduproceso?.codigo, ctaproduprocesoID) ? LazyLoader.Load(this, ref _ctaproduproceso, nameof(ctaproduproceso)) : _ctaproduproceso; }
            set { _ctaproduproceso = value; }
        }

        private cuenta _ctasalariopagar;
        public virtual cuenta ctasalariopagar
        {
            get { return ShoudLoadNavigationProperty(_ctasalariopagar?.codigo, ctasalariopagarID) ? LazyLoader.Load(this, ref _ctasalariopagar, nameof(ctasalariopagar)) : _ctasalariopagar; }
            set { _ctasalariopagar = value; }
        }

        private cuenta _ctaseparad;
        public virtual cuenta ctaseparad
        {
            get { return ShoudLoadNavigationProperty(_ctaseparad?.codigo, ctaseparadID) ? LazyLoader.Load(this, ref _ctaseparad, nameof(ctaseparad)) : _ctaseparad; }
            set { _ctaseparad = value; }
        }

        private cuenta _ctaservic;
        public virtual cuenta ctaservic
        {
            get { return ShoudLoadNavigationProperty(_ctaservic?.codigo, ctaservicID) ? LazyLoader.Load(this, ref _ctaservic, nameof(ctaservic)) : _ctaservic; }
            set { _ctaservic = value; }
        }

        private cuenta _ctavacacionporpagar;
        public virtual cuenta ctavacacionporpagar
        {
            // Compared with ctavacacionpagarID, the differently named key declared among the
            // primitives.
            get { return ShoudLoadNavigationProperty(_ctavacacionporpagar?.codigo, ctavacacionpagarID) ? LazyLoader.Load(this, ref _ctavacacionporpagar, nameof(ctavacacionporpagar)) : _ctavacacionporpagar; }
            set { _ctavacacionporpagar = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            // _empresa?.id is null when nothing is cached. Otherwise the cached empresa's id goes
            // to the check alongside the int empresaID.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa; }
            set { _empresa = value; }
        }

        #endregion

    }
}

#endregion
