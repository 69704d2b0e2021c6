/*
 * Maps the ccosto table as an entity: a string code key, a name, an optional parent code, audit
 * columns, two required integer ids and several untyped strings. Every scalar setter raises a
 * change notification so bound views can track edits. Related rows sit behind virtual navigation
 * properties whose getters go through a delegate that a constructor stores. Each collection read
 * is passed to LazyLoader.Load. Each of the three single-reference reads first asks
 * ShoudLoadNavigationProperty whether to load, passing the cached object's key and the matching
 * foreign-key value. ToString gives the code and name for display.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    [Table("ccosto")]
    public class ccosto : BindableBase
    {

    #region Primitive Properties
    
        /// <summary>
        /// The primary key is this string code rather than a numeric id, so other tables link to a
        /// cost centre by its code, as ccostopadre does.
        /// </summary>
        [Key]
        [Required]
            [StringLength(20)]
        public string codigo
        {
            get => _codigo;
            // The setter stores the value and raises OnPropertyChanged with no equality check, so
            // assigning the same value again still notifies listeners; the other scalar properties
            // use the same pattern.
            set
            {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }
        private string _codigo;
    
        [Required]
            [StringLength(50)]
        public string nombre
        {
            get => _nombre;
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }
        private string _nombre;
    
        /// <summary>
        /// Holds the parent's codigo, with the same 20-character limit as the key; null leaves the
        /// row without a parent. ccostopadrex compares this value with the cached parent's codigo
        /// to decide whether to reload.
        /// </summary>
        [StringLength(20)]
        public string ccostopadre
        {
            get => _ccostopadre;
            set
            {
                _ccostopadre = value;
                OnPropertyChanged(nameof(ccostopadre));
            }
        }
        private string _ccostopadre;
    
        /// <summary>
        /// The Timestamp attribute makes Entity Framework treat this as a database-generated
        /// concurrency token. An update is matched against the version read earlier, and a
        /// concurrent change makes the save fail instead of being silently overwritten.
        /// </summary>
        [Timestamp]
        public byte[] versionfila
        {
            get => _versionfila;
            set
            {
                _versionfila = value;
                OnPropertyChanged(nameof(versionfila));
            }
        }
        private byte[] _versionfila;
    
        /// <summary>
        /// The four audit members here and below have no attributes, so nothing in this class fills
        /// or requires them; fcreo and fupdate are nullable and may stay unset.
        /// </summary>
        [StringLength(50)]
        public string creadopor
        {
            get => _creadopor;
            set
            {
                _creadopor = value;
                OnPropertyChanged(nameof(creadopor));
            }
        }
        private string _creadopor;
    
        public DateTime? fcreo
        {
            get => _fcreo;
            set
            {
                _fcreo = value;
                OnPropertyChanged(nameof(fcreo));
            }
        }
        private DateTime? _fcreo;
    
        [StringLength(50)]
        public string modifipor
        {
            get => _modifipor;
            set
            {
                _modifipor = value;
                OnPropertyChanged(nameof(modifipor));
            }
        }
        private string _modifipor;
    
        public DateTime? fupdate
        {
            get => _fupdate;
            set
            {
                _fupdate = value;
                OnPropertyChanged(nameof(fupdate));
            }
        }
        private DateTime? _fupdate;
    
        public int? nivel
        {
            get => _nivel;
            set
            {
                _nivel = value;
                OnPropertyChanged(nameof(nivel));
            }
        }
        private int? _nivel;
    
        [StringLength(20)]
        public string raiz
        {
            get => _raiz;
            set
            {
                _raiz = value;
                OnPropertyChanged(nameof(raiz));
            }
        }
        private string _raiz;
    
        /// <summary>
        /// Unlike the other string columns, arbolccosto and rutaccosto carry no StringLength, so
        /// validation puts no length limit on them.
        /// </summary>
        public string arbolccosto
        {
            get => _arbolccosto;
            set
            {
                _arbolccosto = value;
                OnPropertyChanged(nameof(arbolccosto));
            }
        }
        private string _arbolccosto;
    
        public string rutaccosto
        {
            get => _rutaccosto;
            set
            {
                _rutaccosto = value;
                OnPropertyChanged(nameof(rutaccosto));
            }
        }
        private string _rutaccosto;
    
        /// <summary>
        /// Required has no practical effect on a non-nullable int; an unset value is simply 0. The
        /// empresa getter compares this id with the cached object's id.
        /// </summary>
        [Required]
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }
        private int _empresaID;
    
        /// <summary>
        /// Plays the same role for areadatos as empresaID does for empresa: the areadatos getter
        /// compares it with _areadatos?.id.
        /// </summary>
        [Required]
        public int areadatosID
        {
            get => _areadatosID;
            set
            {
                _areadatosID = value;
                OnPropertyChanged(nameof(areadatosID));
            }
        }
        private int _areadatosID;
    
    #endregion

    #region Navigation Properties

        /// <summary>
        /// Collection navigations raise no change notification when assigned, unlike the scalar
        /// properties above.
        /// </summary>
        private ICollection<amordif> _amordif;
        public virtual ICollection<amordif> amordif
        {
            // On each read the field is passed by reference to LazyLoader.Load, and the return
            // value is stored back in the field. Whatever Load returns becomes the cached
            // collection; every collection getter below follows this pattern.
            get => _amordif = LazyLoader.Load(this, ref _amordif);
            set => _amordif = value;
        }
    
        private ICollection<articulo> _articulos;
        public virtual ICollection<articulo> articulos
        {
            get => _articulos = LazyLoader.Load(this, ref _articulos);
            set => _articulos = value;
        }
    
        private ICollection<ccosto> _ccostohijos;
        public virtual ICollection<ccosto> ccostohijos
        {
            get => _ccostohijos = LazyLoader.Load(this, ref _ccostohijos);
            set => _ccostohijos = value;
        }
    
        private ICollection<conceptonomina> _conceptonominas;
        public virtual ICollection<conceptonomina> conceptonominas
        {
            get => _conceptonominas = LazyLoader.Load(this, ref _conceptonominas);
            set => _conceptonominas = value;
        }
    
        private ICollection<contrato> _contratos;
        public virtual ICollection<contrato> contratos
        {
            get => _contratos = LazyLoader.Load(this, ref _contratos);
            set => _contratos = value;
        }
    
        private ICollection<copropiedad> _copropiedades;
        public virtual ICollection<copropiedad> copropiedades
        {
            get => _copropiedades = LazyLoader.Load(this, ref _copropiedades);
            set => _copropiedades = value;
        }
    
        private ICollection<deprecia> _deprecias;
        public virtual ICollection<deprecia> deprecias
        {
            get => _deprecias = LazyLoader.Load(this, ref _deprecias);
            set => _deprecias = value;
        }
    
        private ICollection<documento_aux> _documento_aux;
        public virtual ICollection<documento_aux> documento_aux
        {
            get => _documento_aux = LazyLoader.Load(this, ref _documento_aux);
            set => _documento_aux = value;
        }
    
        private ICollection<documento> _documentos;
        public virtual ICollection<documento> documentos
        {
            get => _documentos = LazyLoader.Load(this, ref _documentos);
            set => _documentos = value;
        }
    
        private ICollection<fideprograma> _fideprogramas;
        public virtual ICollection<fideprograma> fideprogramas
        {
            get => _fideprogramas = LazyLoader.Load(this, ref _fideprogramas);
            set => _fideprogramas = value;
        }
    
        private ICollection<grupoctas> _grupoctas;
        public virtual ICollection<grupoctas> grupoctas
        {
            get => _grupoctas = LazyLoader.Load(this, ref _grupoctas);
            set => _grupoctas = value;
        }
    
        private ICollection<itart_aux> _itart_aux;
        public virtual ICollection<itart_aux> itart_aux
        {
            get => _itart_aux = LazyLoader.Load(this, ref _itart_aux);
            set => _itart_aux = value;
        }
    
        private ICollection<itart> _itarts;
        public virtual ICollection<itart> itarts
        {
            get => _itarts = LazyLoader.Load(this, ref _itarts);
            set => _itarts = value;
        }
    
        private ICollection<itcajamenor> _itcajamenores;
        public virtual ICollection<itcajamenor> itcajamenores
        {
            get => _itcajamenores = LazyLoader.Load(this, ref _itcajamenores);
            set => _itcajamenores = value;
        }
    
        private ICollection<itcontab_aux> _itcontab_aux;
        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get => _itcontab_aux = LazyLoader.Load(this, ref _itcontab_aux);
            set => _itcontab_aux = value;
        }
    
        private ICollection<itcontab> _itcontabs;
        public virtual ICollection<itcontab> itcontabs
        {
            get => _itcontabs = LazyLoader.Load(this, ref _itcontabs);
            set => _itcontabs = value;
        }
    
        private ICollection<itfpago_aux> _itfpago_aux;
        public virtual ICollection<itfpago_aux> itfpago_aux
        {
            get => _itfpago_aux = LazyLoader.Load(this, ref _itfpago_aux);
            set => _itfpago_aux = value;
        }
    
        private ICollection<itfpago> _itfpagos;
        public virtual ICollection<itfpago> itfpagos
        {
            get => _itfpagos = LazyLoader.Load(this, ref _itfpagos);
            set => _itfpagos = value;
        }
    
        private ICollection<ittran> _ittranes;
        public virtual ICollection<ittran> ittranes
        {
            get => _ittranes = LazyLoader.Load(this, ref _ittranes);
            set => _ittranes = value;
        }
    
        private ICollection<nomina> _nominas;
        public virtual ICollection<nomina> nominas
        {
            get => _nominas = LazyLoader.Load(this, ref _nominas);
            set => _nominas = value;
        }
    
        private ICollection<presupuesto> _presupuestos;
        public virtual ICollection<presupuesto> presupuestos
        {
            get => _presupuestos = LazyLoader.Load(this, ref _presupuestos);
            set => _presupuestos = value;
        }
    
        private ICollection<tipodoc> _tipodocs;
        public virtual ICollection<tipodoc> tipodocs
        {
            get => _tipodocs = LazyLoader.Load(this, ref _tipodocs);
            set => _tipodocs = value;
        }
    
        private ICollection<zona> _zonas;
        public virtual ICollection<zona> zonas
        {
            get => _zonas = LazyLoader.Load(this, ref _zonas);
            set => _zonas = value;
        }
    
        private areadatos _areadatos;
        public virtual areadatos areadatos
        {
            // Unlike the collections, single references go through ShoudLoadNavigationProperty
            // first, with the cached object's id (null when nothing is cached) and areadatosID.
            // When it returns false, the cached field is returned as is and Load is not called.
            get => ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? _areadatos = LazyLoader.Load(this, ref _areadatos) : _areadatos;
            set => _areadatos = value;
        }
    
        private ccosto _ccostopadrex;
        public virtual ccosto ccostopadrex
        {
            // The parent reference is keyed by codigo instead of an int id: the cached parent's
            // codigo is compared with this row's ccostopadre. When both are null, for example on a
            // root cost centre, the outcome depends on ShoudLoadNavigationProperty.
            get => ShoudLoadNavigationProperty(_ccostopadrex?.codigo, ccostopadre) ? _ccostopadrex = LazyLoader.Load(this, ref _ccostopadrex) : _ccostopadrex;
            set => _ccostopadrex = value;
        }
    
        private empresa _empresa;
        public virtual empresa empresa
        {
            // Follows the same check-then-load pattern as areadatos, keyed by empresaID.
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa = LazyLoader.Load(this, ref _empresa) : _empresa;
            set => _empresa = value;
        }
    
    #endregion
    #region Constructors

        /// <summary>
        /// Starts every collection as an empty HashSet, so code adding related rows to a new entity
        /// does not first need a null check. The assignments go through the setters, which write
        /// the fields directly and never call Load.
        /// </summary>
        public ccosto()
        {
            this.amordif = new HashSet<amordif>();
            this.articulos = new HashSet<articulo>();
            this.ccostohijos = new HashSet<ccosto>();
            this.conceptonominas = new HashSet<conceptonomina>();
            this.contratos = new HashSet<contrato>();
            this.copropiedades = new HashSet<copropiedad>();
            this.deprecias = new HashSet<deprecia>();
            this.documentos = new HashSet<documento>();
            this.documento_aux = new HashSet<documento_aux>();
            this.fideprogramas = new HashSet<fideprograma>();
            this.grupoctas = new HashSet<grupoctas>();
            this.itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            this.itcajamenores = new HashSet<itcajamenor>();
            this.itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itfpagos = new HashSet<itfpago>();
            this.itfpago_aux = new HashSet<itfpago_aux>();
            this.ittranes = new HashSet<ittran>();
            this.nominas = new HashSet<nomina>();
            this.presupuestos = new HashSet<presupuesto>();
            this.tipodocs = new HashSet<tipodoc>();
            this.zonas = new HashSet<zona>();
        }
    
        /// <summary>
        /// The delegate is read-only and set only by the second constructor; an entity built with
        /// the parameterless constructor leaves it null.
        /// </summary>
        private Action<object, string> LazyLoader { get; }
        /// <summary>
        /// Entity Framework Core can inject a lazy-loading delegate through a constructor parameter
        /// of type Action&lt;object, string&gt; named lazyLoader. Chaining to this() creates the
        /// empty collections before the delegate is stored.
        /// </summary>
        public ccosto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
    
    #endregion
        /// <summary>
        /// Used wherever the entity is shown as text, such as list items. C# treats null strings as
        /// empty in concatenation, so codigo "01" and nombre "Ventas" give "01 - Ventas", while a
        /// new entity with neither set gives " - ".
        /// </summary>
        public override string ToString()
        {
            return this.codigo + " - " + this.nombre;
        }
    
    }
}
