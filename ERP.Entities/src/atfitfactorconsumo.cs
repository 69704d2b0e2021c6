/*
 * Maps a dbo.atfitfactorconsumo row that belongs to one atffactorconsumo through factorconsumoID
 * and empresaID. The row holds a fechahasta date and the decimal values cantidad and factor. Its
 * key is the database-generated id plus empresaID. Setters raise OnPropertyChanged. Both
 * navigation getters pass the cached object's id and the matching scalar to
 * ShoudLoadNavigationProperty before calling LazyLoader.Load.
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
    [Table(nameof(atfitfactorconsumo), Schema = "dbo")]
    public class atfitfactorconsumo : BindableBase {
        public atfitfactorconsumo() {
        }

        [ExcludeFromCodeCoverage]
        public atfitfactorconsumo(Action<object, string> lazyLoader) : this() {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Campo lazyLoader para carga de propiedades de navegación con Fallo de carga
        /// </summary>
        [JsonIgnore]
        [field: NonSerialized] //[field:] para la propiedad autoimplementada
        // ReSharper disable once InconsistentNaming
        private Action<object, string> LazyLoader { get; set; }

        private long _id;
        private int _empresaID;
        private long _factorconsumoID;
        private DateTime _fechahasta;
        private decimal _cantidad;
        private decimal _factor;
        private atffactorconsumo _atffactorconsumo;
        private empresa _empresa;

        /// <summary>
        /// Only id and empresaID carry Key, so the key is that pair; factorconsumoID below is
        /// ordered as column 2 but is not part of it.
        /// </summary>
        [Key, Column(Order = 0)]
        [ExcludeFromValidation]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long id {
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


        /// <summary>
        /// factorconsumoID is non-nullable, so every row stores some value, 0 when unset, and
        /// Required cannot reject that.
        /// </summary>
        [Required]
        [Column(Order = 2)]
        public long factorconsumoID {
            get { return _factorconsumoID; }
            set {
                _factorconsumoID = value;
                OnPropertyChanged(nameof(factorconsumoID));
            }
        }


        /// <summary>
        /// Mapped to SQL date, so any time of day is dropped on save and the value comes back at
        /// midnight.
        /// </summary>
        [Required]
        [Column(TypeName = "date")]
        public DateTime fechahasta {
            get { return _fechahasta; }
            set {
                _fechahasta = value;
                OnPropertyChanged(nameof(fechahasta));
            }
        }


        /// <summary>
        /// Required never fails on decimal, so cantidad and factor both accept 0, and with no Range
        /// attribute they also accept negative values.
        /// </summary>
        [Required]
        [Column(TypeName = "decimal")]
        public decimal cantidad {
            get { return _cantidad; }
            set {
                _cantidad = value;
                OnPropertyChanged(nameof(cantidad));
            }
        }


        [Required]
        [Column(TypeName = "decimal")]
        public decimal factor {
            get { return _factor; }
            set {
                _factor = value;
                OnPropertyChanged(nameof(factor));
            }
        }


        [ForeignKey("factorconsumoID,empresaID"), JsonIgnore]
        public virtual atffactorconsumo atffactorconsumo {
            // Compares the cached atffactorconsumo's id with factorconsumoID. The ForeignKey
            // attribute pairs factorconsumoID with empresaID, so the parent must belong to the
            // same company.
            get {
                return
                    this.ShoudLoadNavigationProperty(_atffactorconsumo?.id, factorconsumoID)
                        ? LazyLoader.Load(this, ref _atffactorconsumo)
                        : _atffactorconsumo;
            }
            // Assigning the parent object leaves factorconsumoID as it was; the key has to be set
            // separately to move the row.
            set { _atffactorconsumo = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
