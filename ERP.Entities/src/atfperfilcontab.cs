/*
 * Maps a dbo.atfperfilcontab row keyed by a database-generated id and empresaID, with codigo,
 * nombre and an optional grupoactivoID linking it to an atfgrupoactivo of the same company.
 * Exposes as a collection the atfctasperfilcontab rows that point to it, whose own key includes
 * perfilcontabID, read through LazyLoader.Load. The atfgrupoactivo and empresa references load
 * only when ShoudLoadNavigationProperty returns true for the cached id and the stored key. Scalar
 * setters raise OnPropertyChanged.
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
    [Table(nameof(atfperfilcontab), Schema = "dbo")]
    public class atfperfilcontab : BindableBase {
        public atfperfilcontab() {
            // Only the child collection is created here; the reference navigations start null
            // until they are loaded or set.
            this.atfctasperfilcontab = new HashSet<atfctasperfilcontab>();
        }

        [ExcludeFromCodeCoverage]
        public atfperfilcontab(Action<object, string> lazyLoader) : this() {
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
        private long? _grupoactivoID;
        private ICollection<atfctasperfilcontab> _atfctasperfilcontab;
        private atfgrupoactivo _atfgrupoactivo;
        private empresa _empresa;

        /// <summary>
        /// atfctasperfilcontab references id and empresaID through its perfilcontabID,empresaID
        /// foreign key. Since perfilcontabID is part of that child's key, child rows cannot be
        /// pointed at another profile without changing their key.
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
        /// This grupoactivoID and the grupoactivoID on each atfctasperfilcontab are separate
        /// columns, and nothing in these classes keeps them equal.
        /// </summary>
        [Column(TypeName = "bigint")]
        public long? grupoactivoID {
            get { return _grupoactivoID; }
            set {
                _grupoactivoID = value;
                OnPropertyChanged(nameof(grupoactivoID));
            }
        }


        [JsonIgnore]
        public virtual ICollection<atfctasperfilcontab> atfctasperfilcontab {
            // Calls Load on every read with no key check, unlike the two references below.
            get { return LazyLoader.Load(this, ref _atfctasperfilcontab); }
            set { _atfctasperfilcontab = value; }
        }


        [ForeignKey("grupoactivoID,empresaID"), JsonIgnore]
        public virtual atfgrupoactivo atfgrupoactivo {
            get {
                // When grupoactivoID is null, null is passed as the stored key, and
                // ShoudLoadNavigationProperty alone decides whether Load runs.
                return
                    this.ShoudLoadNavigationProperty(_atfgrupoactivo?.id, grupoactivoID)
                        ? LazyLoader.Load(this, ref _atfgrupoactivo)
                        : _atfgrupoactivo;
            }
            set { _atfgrupoactivo = value; }
        }


        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    }
}
