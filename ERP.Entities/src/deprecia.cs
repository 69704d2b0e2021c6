/*
 * Holds a wide record of scalar settings: six account codes, meses, three decimal amounts,
 * ajusxter, audit fields and a row byte array. It also carries the keys for tercero, ccosto,
 * areadatos, empresa, a libro and a factor. Each scalar passes its own name to OnPropertyChanged
 * when set. Ten related-object properties resolve through one injected loader delegate, each
 * paired with one key field. Every getter gives ShoudLoadNavigationProperty the cached object's
 * key and that field, then either returns the cache or calls Load. The string keys match on codigo
 * for cuenta and ccosto but on id for tercero.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class deprecia : BindableBase
    {
        private int _id;
        /// <summary>
        /// Six string account keys follow, each paired one to one with a cuenta property of
        /// matching name (ctaactivofijo, ctaaju, ctadep, ctagasto, ctagasto2, ctaajudep). All of
        /// them are compared against cuenta.codigo.
        /// </summary>
        private string _ctaactivofijoID;
        private string _ctaajuID;
        private string _ctadepID;
        private string _ctagastoID;
        private string _ctagasto2ID;
        private string _ctaajudepID;
        private int _meses;
        private decimal _vrsalva;
        private decimal _psalva;
        private decimal _porcegas2;
        private bool _ajusxter;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        /// <summary>
        /// The array is stored by reference. Changing its bytes after assignment changes what
        /// versionfila returns and calls no OnPropertyChanged.
        /// </summary>
        private byte[] _versionfila;
        private string _terceroID;
        private string _ccostoID;
        private int _areadatosID;
        private int _empresaID;
        private int _metododeprecia;
        private long _librodepreciaID;
        /// <summary>
        /// This is the only nullable key in the class, so the atffactorconsumo property can have no
        /// key at all, while librodepreciaID is always a long value.
        /// </summary>
        private long? _factorconsumoID;
        private decimal _consumoestimado;
        private areadatos _areadatos;
        private atffactorconsumo _atffactorconsumo;
        private atflibrodeprecia _atflibrodeprecia;
        private ccosto _ccosto;
        private cuenta _ctaactivofijo;
        private cuenta _ctaaju;
        private cuenta _ctaajudep;
        private cuenta _ctadep;
        private cuenta _ctagasto;
        private cuenta _ctagasto2;
        private empresa _empresa;
        private tercero _tercero;
        /// <summary>
        /// Runs the parameterless constructor first and then stores the delegate. The parameterless
        /// constructor alone leaves LazyLoader null, and every related-object getter below reads
        /// it.
        /// </summary>
        public deprecia(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public string ctaactivofijoID
        {
            get { return _ctaactivofijoID; }
            set
            {
                _ctaactivofijoID = value;
                OnPropertyChanged("ctaactivofijoID");
            }
        }
        public string ctaajuID
        {
            get { return _ctaajuID; }
            set
            {
                _ctaajuID = value;
                OnPropertyChanged("ctaajuID");
            }
        }
        public string ctadepID
        {
            get { return _ctadepID; }
            set
            {
                _ctadepID = value;
                OnPropertyChanged("ctadepID");
            }
        }
        public string ctagastoID
        {
            get { return _ctagastoID; }
            set
            {
                _ctagastoID = value;
                OnPropertyChanged("ctagastoID");
            }
        }
        public string ctagasto2ID
        {
            get { return _ctagasto2ID; }
            set
            {
                _ctagasto2ID = value;
                OnPropertyChanged("ctagasto2ID");
            }
        }
        public string ctaajudepID
        {
            get { return _ctaajudepID; }
            set
            {
                _ctaajudepID = value;
                OnPropertyChanged("ctaajudepID");
            }
        }
        public int meses
        {
            get { return _meses; }
            set
            {
                _meses = value;
                OnPropertyChanged("meses");
            }
        }
        public decimal vrsalva
        {
            get { return _vrsalva; }
            set
            {
                _vrsalva = value;
                OnPropertyChanged("vrsalva");
            }
        }
        public decimal psalva
        {
            get { return _psalva; }
            set
            {
                _psalva = value;
                OnPropertyChanged("psalva");
            }
        }
        public decimal porcegas2
        {
            get { return _porcegas2; }
            set
            {
                _porcegas2 = value;
                OnPropertyChanged("porcegas2");
            }
        }
        public bool ajusxter
        {
            get { return _ajusxter; }
            set
            {
                _ajusxter = value;
                OnPropertyChanged("ajusxter");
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
        /// <summary>
        /// fcreo and fupdate are nullable, while meses and the decimal fields default to 0 when
        /// they are never set.
        /// </summary>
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
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        public string terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        public string ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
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
        public int metododeprecia
        {
            get { return _metododeprecia; }
            set
            {
                _metododeprecia = value;
                OnPropertyChanged("metododeprecia");
            }
        }
        public long librodepreciaID
        {
            get { return _librodepreciaID; }
            set
            {
                _librodepreciaID = value;
                OnPropertyChanged("librodepreciaID");
            }
        }
        public long? factorconsumoID
        {
            get { return _factorconsumoID; }
            set
            {
                _factorconsumoID = value;
                OnPropertyChanged("factorconsumoID");
            }
        }
        public decimal consumoestimado
        {
            get { return _consumoestimado; }
            set
            {
                _consumoestimado = value;
                OnPropertyChanged("consumoestimado");
            }
        }
        public virtual areadatos areadatos
        {
            get
            {
                // The first type argument is int? because `_areadatos?.id` is null when nothing is
                // cached, while areadatosID is a non-nullable int.
                if (!ShoudLoadNavigationProperty<int?, int>(_areadatos?.id, _areadatosID))
                {
                    return _areadatos;
                }
                return LazyLoader.Load(this, ref _areadatos);
            }
            set
            {
                _areadatos = value;
            }
        }
        public virtual atffactorconsumo atffactorconsumo
        {
            get
            {
                // Both type arguments are long?, because factorconsumoID itself can be null. A
                // null key and an empty cache therefore reach the check as (null, null).
                if (!ShoudLoadNavigationProperty<long?, long?>(_atffactorconsumo?.id, _factorconsumoID))
                {
                    return _atffactorconsumo;
                }
                return LazyLoader.Load(this, ref _atffactorconsumo);
            }
            set
            {
                _atffactorconsumo = value;
            }
        }
        public virtual atflibrodeprecia atflibrodeprecia
        {
            get
            {
                // The cached id arrives as long? (null when empty), compared with the non-nullable
                // librodepreciaID, e.g. (null, 12) before the first load.
                if (!ShoudLoadNavigationProperty<long?, long>(_atflibrodeprecia?.id, _librodepreciaID))
                {
                    return _atflibrodeprecia;
                }
                return LazyLoader.Load(this, ref _atflibrodeprecia);
            }
            set
            {
                _atflibrodeprecia = value;
            }
        }
        public virtual ccosto ccosto
        {
            get
            {
                // Matches on ccosto.codigo, not on an id, because ccostoID is a string.
                if (!ShoudLoadNavigationProperty<string, string>(_ccosto?.codigo, _ccostoID))
                {
                    return _ccosto;
                }
                return LazyLoader.Load(this, ref _ccosto);
            }
            set
            {
                _ccosto = value;
            }
        }
        public virtual cuenta ctaactivofijo
        {
            get
            {
                // The six cuenta getters all follow one shape and differ only in their field pair.
                // Each is keyed by its own ID field, so changing ctaajuID, for example, affects
                // only ctaaju.
                if (!ShoudLoadNavigationProperty<string, string>(_ctaactivofijo?.codigo, _ctaactivofijoID))
                {
                    return _ctaactivofijo;
                }
                return LazyLoader.Load(this, ref _ctaactivofijo);
            }
            set
            {
                // Storing the object does not update ctaactivofijoID, and no OnPropertyChanged is
                // called. The same holds for every related-object setter in this class.
                _ctaactivofijo = value;
            }
        }
        public virtual cuenta ctaaju
        {
            get
            {
                if (!ShoudLoadNavigationProperty<string, string>(_ctaaju?.codigo, _ctaajuID))
                {
                    return _ctaaju;
                }
                return LazyLoader.Load(this, ref _ctaaju);
            }
            set
            {
                _ctaaju = value;
            }
        }
        public virtual cuenta ctaajudep
        {
            get
            {
                if (!ShoudLoadNavigationProperty<string, string>(_ctaajudep?.codigo, _ctaajudepID))
                {
                    return _ctaajudep;
                }
                return LazyLoader.Load(this, ref _ctaajudep);
            }
            set
            {
                _ctaajudep = value;
            }
        }
        public virtual cuenta ctadep
        {
            get
            {
                if (!ShoudLoadNavigationProperty<string, string>(_ctadep?.codigo, _ctadepID))
                {
                    return _ctadep;
                }
                return LazyLoader.Load(this, ref _ctadep);
            }
            set
            {
                _ctadep = value;
            }
        }
        public virtual cuenta ctagasto
        {
            get
            {
                if (!ShoudLoadNavigationProperty<string, string>(_ctagasto?.codigo, _ctagastoID))
                {
                    return _ctagasto;
                }
                return LazyLoader.Load(this, ref _ctagasto);
            }
            set
            {
                _ctagasto = value;
            }
        }
        public virtual cuenta ctagasto2
        {
            get
            {
                // ctagasto2 is a separate cache from ctagasto. Both can point to the same codigo
                // yet still hold two distinct object references.
                if (!ShoudLoadNavigationProperty<string, string>(_ctagasto2?.codigo, _ctagasto2ID))
                {
                    return _ctagasto2;
                }
                return LazyLoader.Load(this, ref _ctagasto2);
            }
            set
            {
                _ctagasto2 = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, _empresaID))
                {
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual tercero tercero
        {
            get
            {
                // Unlike the cuenta and ccosto properties, tercero is matched on its string id
                // rather than on codigo.
                if (!ShoudLoadNavigationProperty<string, string>(_tercero?.id, _terceroID))
                {
                    return _tercero;
                }
                return LazyLoader.Load(this, ref _tercero);
            }
            set
            {
                _tercero = value;
            }
        }
        /// <summary>
        /// Leaves every field at its default: null strings and objects, 0 numbers, false for
        /// ajusxter.
        /// </summary>
        public deprecia()
        {
        }
    }
}
