/*
 * Maps a dbo.atflibrodeprecia row keyed by a database-generated id and empresaID, with codigo,
 * nombre, an int metododeprecia and a required areadatosID. Exposes the atflibrodepreciaactivo and
 * deprecia rows tied to it as collections, which are read through LazyLoader.Load on every access.
 * The areadatos and empresa references load only when ShoudLoadNavigationProperty returns true for
 * the cached id and the stored key. Scalar setters raise OnPropertyChanged, and the parameterless
 * constructor starts both collections empty.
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
    [Table(nameof(atflibrodeprecia), Schema = "dbo")]
    public class atflibrodeprecia : BindableBase {
        /// <summary>
        /// Both sets are assigned before any loader exists, so a newly built object has non-null
        /// backing fields.
        /// </summary>
        public atflibrodeprecia() {
            atflibrodepreciaactivos = new HashSet<atflibrodepreciaactivo>();
            deprecias = new HashSet<deprecia>();
        }

        [ExcludeFromCodeCoverage]
        public atflibrodeprecia(Action<object, string> lazyLoader) : this() {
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
        private int _metododeprecia;
        private int _areadatosID;
        private ICollection<atflibrodepreciaactivo> _atflibrodepreciaactivos;
        private ICollection<deprecia> _deprecias;
        private areadatos _areadatos;
        private empresa _empresa;

        /// <summary>
        /// atflibrodepreciaactivo references this pair through its librodepreciaID,empresaID
        /// foreign key.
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
        /// atflibrodepreciaactivo also stores its own metododeprecia. Nothing here copies one value
        /// to the other, so the two can differ.
        /// </summary>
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
        /// areadatosID is required and non-nullable, so it is 0 when unset. No ForeignKey attribute
        /// pairs it with empresaID, unlike the company-scoped links in the other classes.
        /// </summary>
        [Required]
        [Column(TypeName = "int")]
        public int areadatosID {
            get { return _areadatosID; }
            set {
                _areadatosID = value;
                OnPropertyChanged(nameof(areadatosID));
            }
        }


        [JsonIgnore]
        public virtual ICollection<atflibrodepreciaactivo> atflibrodepreciaactivos {
            // The collections call Load with no prior check. The areadatos and empresa references
            // below load only when the check on their cached id returns true.
            get { return LazyLoader.Load(this, ref _atflibrodepreciaactivos); }
            set { _atflibrodepreciaactivos = value; }
        }


        [JsonIgnore]
        public virtual ICollection<deprecia> deprecias {
            get { return LazyLoader.Load(this, ref _deprecias); }
            set { _deprecias = value; }
        }


        [JsonIgnore]
        public virtual areadatos areadatos {
            // Compares the cached areadatos id with areadatosID alone; empresaID is not part of
            // this check.
            get { return this.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
