/*
 * Maps a dbo.atfgrupoactivo row: a company-scoped record with codigo, nombre and an int
 * tipoactivo, keyed by a database-generated id plus empresaID. Exposes lazily read collections of
 * atfactivo, atfperfilcontab and atfctasperfilcontab, and a reference back to its empresa. The
 * last two collection types point to a group through their grupoactivoID,empresaID foreign keys.
 * Scalar setters raise OnPropertyChanged, and all navigation reads go through LazyLoader.Load.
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
    [Table(nameof(atfgrupoactivo), Schema = "dbo")]
    public class atfgrupoactivo : BindableBase {
        /// <summary>
        /// All three sets are created empty here, so a new group's backing fields hold sets rather
        /// than null before anything is loaded.
        /// </summary>
        public atfgrupoactivo() {
            atfactivos = new HashSet<atfactivo>();
            this.atfctasperfilcontab = new HashSet<atfctasperfilcontab>();
            this.atfperfilcontab = new HashSet<atfperfilcontab>();
        }

        [ExcludeFromCodeCoverage]
        public atfgrupoactivo(Action<object, string> lazyLoader) : this() {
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
        private int _tipoactivo;
        private ICollection<atfactivo> _atfactivos;
        private ICollection<atfctasperfilcontab> _atfctasperfilcontab;
        private ICollection<atfperfilcontab> _atfperfilcontab;
        private empresa _empresa;

        /// <summary>
        /// Since the key is id plus empresaID, atfperfilcontab and atfctasperfilcontab can only
        /// reach a group of their own company, because their nullable grupoactivoID is always
        /// paired with empresaID.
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


        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        [StringLength(ConstantLongitudCampo.Len50)]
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


        /// <summary>
        /// Stored as a plain int. Required cannot reject it, so an unset tipoactivo is 0.
        /// </summary>
        [Required]
        [Column(TypeName = "int")]
        public int tipoactivo {
            get { return _tipoactivo; }
            set {
                _tipoactivo = value;
                OnPropertyChanged(nameof(tipoactivo));
            }
        }


        [JsonIgnore]
        public virtual ICollection<atfactivo> atfactivos {
            get { return LazyLoader.Load(this, ref _atfactivos); }
            set { _atfactivos = value; }
        }


        [JsonIgnore]
        public virtual ICollection<atfctasperfilcontab> atfctasperfilcontab {
            get { return LazyLoader.Load(this, ref _atfctasperfilcontab); }
            set { _atfctasperfilcontab = value; }
        }


        [JsonIgnore]
        public virtual ICollection<atfperfilcontab> atfperfilcontab {
            get { return LazyLoader.Load(this, ref _atfperfilcontab); }
            set { _atfperfilcontab = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            // Only this reference goes through the ShoudLoadNavigationProperty check; the three
            // collection getters above call Load with no check.
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
