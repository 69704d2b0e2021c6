/*
 * Maps a dbo.atffactorconsumo row, identified by a database-generated id plus empresaID, with a
 * required codigo and nombre. Exposes as collections the atfitfactorconsumo,
 * atflibrodepreciaactivo and deprecia rows tied to it. Scalar setters raise OnPropertyChanged. The
 * collection getters hand their backing field to LazyLoader.Load on every read, while the empresa
 * getter loads only when ShoudLoadNavigationProperty returns true. The parameterless constructor
 * starts all three collections as empty HashSets.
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
    [Table(nameof(atffactorconsumo), Schema = "dbo")]
    public class atffactorconsumo : BindableBase {
        /// <summary>
        /// Each set goes through a setter that only stores the field, so a new object holds empty
        /// sets, not null, before any loader exists.
        /// </summary>
        public atffactorconsumo() {
            atfitfactorconsumos = new HashSet<atfitfactorconsumo>();
            atflibrodepreciaactivos = new HashSet<atflibrodepreciaactivo>();
            deprecias = new HashSet<deprecia>();
        }

        [ExcludeFromCodeCoverage]
        public atffactorconsumo(Action<object, string> lazyLoader) : this() {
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
        private ICollection<atfitfactorconsumo> _atfitfactorconsumos;
        private ICollection<atflibrodepreciaactivo> _atflibrodepreciaactivos;
        private ICollection<deprecia> _deprecias;
        private empresa _empresa;

        /// <summary>
        /// id is filled by the database on insert. Together with empresaID it forms the pair that
        /// atfitfactorconsumo and atflibrodepreciaactivo reference through their
        /// factorconsumoID,empresaID foreign keys.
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
        /// codigo (MaxLength 50) and nombre (MaxLength 70) are both required varchar. Required
        /// rejects null, and by default it also rejects empty or whitespace-only strings.
        /// </summary>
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


        [JsonIgnore]
        public virtual ICollection<atfitfactorconsumo> atfitfactorconsumos {
            // Unlike the empresa reference, the collections skip the ShoudLoadNavigationProperty
            // check and call Load on every read, including when the field already holds a set.
            get { return LazyLoader.Load(this, ref _atfitfactorconsumos); }
            set { _atfitfactorconsumos = value; }
        }


        [JsonIgnore]
        public virtual ICollection<atflibrodepreciaactivo> atflibrodepreciaactivos {
            get { return LazyLoader.Load(this, ref _atflibrodepreciaactivos); }
            set { _atflibrodepreciaactivos = value; }
        }


        [JsonIgnore]
        public virtual ICollection<deprecia> deprecias {
            get { return LazyLoader.Load(this, ref _deprecias); }
            set { _deprecias = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
