/*
 * Maps a dbo.atflibrodepreciaactivo row that ties one atfactivo to one atflibrodeprecia within a
 * company, through the activoID,empresaID and librodepreciaID,empresaID foreign keys. It can
 * optionally link to an atffactorconsumo. The row holds per-asset values: the activado flag, int
 * estado and metododeprecia, dates such as fechaadquisicion and fechainicialdeprecia, vr-prefixed
 * decimal amounts, vidautil, period counts and consumoestimado. Every setter stores its value and
 * raises OnPropertyChanged. The four navigation getters call LazyLoader.Load only when
 * ShoudLoadNavigationProperty returns true for the cached id and the stored key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Constants;
using ERP.Entities.Extensions;

// ReSharper disable once CheckNamespace

namespace ERP.Entities {
    [Table(nameof(atflibrodepreciaactivo), Schema = "dbo")]
    public class atflibrodepreciaactivo : BindableBase {
        public atflibrodepreciaactivo() {
        }

        [ExcludeFromCodeCoverage]
        public atflibrodepreciaactivo(Action<object, string> lazyLoader) : this() {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Campo lazyLoader para carga de propiedades de navegación con Fallo de carga
        /// </summary>
        [JsonIgnore]
        [field: NonSerialized] //[field:] para la propiedad autoimplementada
        // ReSharper disable once InconsistentNaming
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// id is an int here, while librodepreciaID, activoID and factorconsumoID are long, so this
        /// table's identity is limited to the 32-bit range.
        /// </summary>
        private int _id;
        private int _empresaID;
        private long _librodepreciaID;
        private long _activoID;
        private bool _activado;
        private int _estado;
        private int _metododeprecia;
        private DateTime _fechaadquisicion;
        private decimal _vrprecioadquisicion;
        private decimal _vrotroscostos;
        private DateTime? _fechabaja;
        private decimal _vrvalorventa;
        private DateTime? _fechasustitucion;
        private DateTime? _fechasalidaservicio;
        private DateTime _fechainicialdeprecia;
        private DateTime? _fechaultimadeprecia;
        private decimal _vidautil;
        private int _periodosdeprecia;
        private decimal _periodosdepreciarestante;
        private decimal _vrcostodesmantela;
        private decimal _vrvalormerma;
        private decimal _vrsalvamento;
        private long? _factorconsumoID;
        private decimal _consumoestimado;
        private atfactivo _atfactivo;
        private atffactorconsumo _atffactorconsumo;
        private atflibrodeprecia _atflibrodeprecia;
        private empresa _empresa;

        /// <summary>
        /// Only id and empresaID carry Key. librodepreciaID and activoID get column orders 2 and 3
        /// but are not part of the key.
        /// </summary>
        [Key, Column(Order = 0)]
        [ExcludeFromValidation]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int id {
            get { return _id; }
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }


        [Key, Column(Order = 1)]
        [ExcludeFromValidation]
        public int empresaID {
            get { return _empresaID; }
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }


        [Required]
        [Column(Order = 2)]
        public long librodepreciaID {
            get { return _librodepreciaID; }
            set {
                _librodepreciaID = value;
                OnPropertyChanged(nameof(librodepreciaID));
            }
        }


        [Required]
        [Column(Order = 3)]
        public long activoID {
            get { return _activoID; }
            set {
                _activoID = value;
                OnPropertyChanged(nameof(activoID));
            }
        }


        /// <summary>
        /// Required never fails on bool, int, decimal or DateTime, since none of them can be null,
        /// so false, 0 and DateTime.MinValue all pass validation.
        /// </summary>
        [Required]
        [Column(TypeName = "bit")]
        public bool activado {
            get { return _activado; }
            set {
                _activado = value;
                OnPropertyChanged(nameof(activado));
            }
        }


        [Required]
        [Column(TypeName = "int")]
        public int estado {
            get { return _estado; }
            set {
                _estado = value;
                OnPropertyChanged(nameof(estado));
            }
        }


        [Required]
        [Column(TypeName = "int")]
        public int metododeprecia {
            get { return _metododeprecia; }
            set {
                _metododeprecia = value;
                OnPropertyChanged(nameof(metododeprecia));
            }
        }


        /// <summary>
        /// Mapped to SQL date, so any time of day is lost. fechaadquisicion and
        /// fechainicialdeprecia always hold a value; the nullable fechabaja, fechasustitucion,
        /// fechasalidaservicio and fechaultimadeprecia may be null.
        /// </summary>
        [Required]
        [Column(TypeName = "date")]
        public DateTime fechaadquisicion {
            get { return _fechaadquisicion; }
            set {
                _fechaadquisicion = value;
                OnPropertyChanged(nameof(fechaadquisicion));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrprecioadquisicion {
            get { return _vrprecioadquisicion; }
            set {
                _vrprecioadquisicion = value;
                OnPropertyChanged(nameof(vrprecioadquisicion));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrotroscostos {
            get { return _vrotroscostos; }
            set {
                _vrotroscostos = value;
                OnPropertyChanged(nameof(vrotroscostos));
            }
        }


        [Column(TypeName = "date")]
        public DateTime? fechabaja {
            get { return _fechabaja; }
            set {
                _fechabaja = value;
                OnPropertyChanged(nameof(fechabaja));
            }
        }


        /// <summary>
        /// vrvalorventa is non-nullable even though fechabaja is optional, so a row with no
        /// fechabaja still stores an amount, 0 when unset.
        /// </summary>
        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrvalorventa {
            get { return _vrvalorventa; }
            set {
                _vrvalorventa = value;
                OnPropertyChanged(nameof(vrvalorventa));
            }
        }


        [Column(TypeName = "date")]
        public DateTime? fechasustitucion {
            get { return _fechasustitucion; }
            set {
                _fechasustitucion = value;
                OnPropertyChanged(nameof(fechasustitucion));
            }
        }


        [Column(TypeName = "date")]
        public DateTime? fechasalidaservicio {
            get { return _fechasalidaservicio; }
            set {
                _fechasalidaservicio = value;
                OnPropertyChanged(nameof(fechasalidaservicio));
            }
        }


        [Required]
        [Column(TypeName = "date")]
        public DateTime fechainicialdeprecia {
            get { return _fechainicialdeprecia; }
            set {
                _fechainicialdeprecia = value;
                OnPropertyChanged(nameof(fechainicialdeprecia));
            }
        }


        /// <summary>
        /// Changes only when a caller sets it; nothing in this class updates it together with
        /// periodosdepreciarestante.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? fechaultimadeprecia {
            get { return _fechaultimadeprecia; }
            set {
                _fechaultimadeprecia = value;
                OnPropertyChanged(nameof(fechaultimadeprecia));
            }
        }


        /// <summary>
        /// vidautil is decimal, not int, so it can hold fractional values.
        /// </summary>
        [Required]
        [Column(TypeName = "decimal")]
        public decimal vidautil {
            get { return _vidautil; }
            set {
                _vidautil = value;
                OnPropertyChanged(nameof(vidautil));
            }
        }


        /// <summary>
        /// periodosdeprecia is an int count, but periodosdepreciarestante is decimal, so the
        /// remaining count can be a fraction, for example 11.5 against 12. Nothing here keeps it at
        /// or below periodosdeprecia.
        /// </summary>
        [Required]
        [Column(TypeName = "int")]
        public int periodosdeprecia {
            get { return _periodosdeprecia; }
            set {
                _periodosdeprecia = value;
                OnPropertyChanged(nameof(periodosdeprecia));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal periodosdepreciarestante {
            get { return _periodosdepreciarestante; }
            set {
                _periodosdepreciarestante = value;
                OnPropertyChanged(nameof(periodosdepreciarestante));
            }
        }


        /// <summary>
        /// vrcostodesmantela, vrvalormerma and vrsalvamento are plain decimals with no Range
        /// attribute, so negative values pass validation.
        /// </summary>
        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrcostodesmantela {
            get { return _vrcostodesmantela; }
            set {
                _vrcostodesmantela = value;
                OnPropertyChanged(nameof(vrcostodesmantela));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrvalormerma {
            get { return _vrvalormerma; }
            set {
                _vrvalormerma = value;
                OnPropertyChanged(nameof(vrvalormerma));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal vrsalvamento {
            get { return _vrsalvamento; }
            set {
                _vrsalvamento = value;
                OnPropertyChanged(nameof(vrsalvamento));
            }
        }


        /// <summary>
        /// Nullable, so the atffactorconsumo link is optional. consumoestimado below is required,
        /// non-nullable and defaults to 0.
        /// </summary>
        [Column(TypeName = "bigint")]
        public long? factorconsumoID {
            get { return _factorconsumoID; }
            set {
                _factorconsumoID = value;
                OnPropertyChanged(nameof(factorconsumoID));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal consumoestimado {
            get { return _consumoestimado; }
            set {
                _consumoestimado = value;
                OnPropertyChanged(nameof(consumoestimado));
            }
        }


        [ForeignKey("activoID,empresaID"), JsonIgnore]
        public virtual atfactivo atfactivo {
            // Compares the cached atfactivo's id with activoID. The ForeignKey attribute pairs
            // activoID with empresaID, so the activo must belong to the same company.
            get { return this.ShoudLoadNavigationProperty(_atfactivo?.id, activoID) ? LazyLoader.Load(this, ref _atfactivo) : _atfactivo; }
            set { _atfactivo = value; }
        }


        [ForeignKey("factorconsumoID,empresaID"), JsonIgnore]
        public virtual atffactorconsumo atffactorconsumo {
            get {
                // factorconsumoID is passed as a nullable long, so null reaches
                // ShoudLoadNavigationProperty when the row has no factor.
                return
                    this.ShoudLoadNavigationProperty(_atffactorconsumo?.id, factorconsumoID)
                        ? LazyLoader.Load(this, ref _atffactorconsumo)
                        : _atffactorconsumo;
            }
            // Setting a navigation only replaces the cached object; factorconsumoID or the other
            // scalar keys must be set separately to move the link.
            set { _atffactorconsumo = value; }
        }


        [ForeignKey("librodepreciaID,empresaID"), JsonIgnore]
        public virtual atflibrodeprecia atflibrodeprecia {
            get {
                // Compares the cached atflibrodeprecia's id with librodepreciaID, paired with
                // empresaID like the other links.
                return
                    this.ShoudLoadNavigationProperty(_atflibrodeprecia?.id, librodepreciaID)
                        ? LazyLoader.Load(this, ref _atflibrodeprecia)
                        : _atflibrodeprecia;
            }
            set { _atflibrodeprecia = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            // empresaID is part of this row's key and the company side of every composite foreign
            // key here, so changing it affects all four links at once.
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
