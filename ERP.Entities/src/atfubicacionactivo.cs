/*
 * Maps a dbo.atfubicacionactivo row, a company-scoped record with codigo and nombre keyed by a
 * database-generated id plus empresaID. Exposes its atfactivo rows as a collection and its empresa
 * as a reference. Scalar setters raise OnPropertyChanged. The collection getter calls
 * LazyLoader.Load on every read, and the empresa getter calls it only when
 * ShoudLoadNavigationProperty returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Constants;
using ERP.Entities.Extensions;

// ReSharper disable once CheckNamespace

namespace ERP.Entities {
    [Table(nameof(atfubicacionactivo), Schema = "dbo")]
    public class atfubicacionactivo : BindableBase {
        /// <summary>
        /// The set is created empty, so a new object's backing field is not null before anything is
        /// loaded.
        /// </summary>
        public atfubicacionactivo() {
            atfactivos = new HashSet<atfactivo>();
        }

        [ExcludeFromCodeCoverage]
        public atfubicacionactivo(Action<object, string> lazyLoader) : this() {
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
        private string _codigo;
        private string _nombre;
        private ICollection<atfactivo> _atfactivos;
        private empresa _empresa;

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
        /// codigo here is capped at 20 characters by both MaxLength and StringLength, not the 50
        /// used for codigo in atfgrupoactivo or atfperfilcontab, so a 21-character code fails
        /// validation.
        /// </summary>
        [Required]
        [MaxLength(20)]
        [Column(TypeName = "varchar")]
        [StringLength(20)]
        public string codigo {
            get { return _codigo; }
            set {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }


        [Required]
        [MaxLength(70)]
        [Column(TypeName = "varchar")]
        [StringLength(ConstantLongitudCampo.Len70)]
        public string nombre {
            get { return _nombre; }
            set {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }


        [JsonIgnore]
        public virtual ICollection<atfactivo> atfactivos {
            // Read through Load on every access with no key check, unlike empresa below.
            get { return LazyLoader.Load(this, ref _atfactivos); }
            set { _atfactivos = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
