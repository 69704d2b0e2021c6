/*
 * Maps one row of dbo.atfctasperfilcontab. The row is keyed by id, empresaID and perfilcontabID,
 * and holds a tipotransac value, a cuentaID, a cuentacontrapartidaID and an optional
 * grupoactivoID. Each scalar setter stores its value and raises OnPropertyChanged through
 * BindableBase. Each navigation getter passes the cached object's key and the stored foreign key
 * to ShoudLoadNavigationProperty, and calls LazyLoader.Load only when that returns true. Every
 * ForeignKey pairs its own column with empresaID, so related rows are matched within one company.
 * Only the second constructor sets LazyLoader; objects built with the parameterless one keep it
 * null.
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
    [Table(nameof(atfctasperfilcontab), Schema = "dbo")]
    public class atfctasperfilcontab : BindableBase {
        public atfctasperfilcontab() {
        }

        [ExcludeFromCodeCoverage]
        public atfctasperfilcontab(Action<object, string> lazyLoader) : this() {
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
        private long _perfilcontabID;
        private int _tipotransac;
        private string _cuentaID;
        private string _cuentacontrapartidaID;
        private long? _grupoactivoID;
        /// <summary>
        /// Caches for the navigation properties. The getters pass them by ref, so Load can replace
        /// them. The setters write them directly without raising OnPropertyChanged.
        /// </summary>
        private atfgrupoactivo _atfgrupoactivo;
        private atfperfilcontab _atfperfilcontab;
        private cuenta _cuenta_cuentaID;
        private cuenta _cuentacontrapartida;
        private empresa _empresa;

        /// <summary>
        /// The key is composite: id, empresaID and perfilcontabID, in that column order. The
        /// database generates id on insert, so a new object holds 0 until it is saved.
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
        /// Because it is part of the key, perfilcontabID cannot be changed to move this row to
        /// another atfperfilcontab without changing the row's identity; it is paired with empresaID
        /// in the foreign key below.
        /// </summary>
        [Key, Column(Order = 2)]
        public long perfilcontabID {
            get { return _perfilcontabID; }
            set {
                _perfilcontabID = value;
                OnPropertyChanged(nameof(perfilcontabID));
            }
        }


        /// <summary>
        /// Required can never fail on a non-nullable int, so an unset tipotransac passes as 0.
        /// </summary>
        [Required]
        [Column(TypeName = "int")]
        public int tipotransac {
            get { return _tipotransac; }
            set {
                _tipotransac = value;
                OnPropertyChanged(nameof(tipotransac));
            }
        }


        /// <summary>
        /// Stored as non-Unicode varchar. Required also rejects empty or whitespace-only strings.
        /// The cuenta_cuentaID getter compares this value with cuenta.codigo, not with a numeric
        /// id.
        /// </summary>
        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        [StringLength(ConstantLongitudCampo.Len50)]
        public string cuentaID {
            get { return _cuentaID; }
            set {
                _cuentaID = value;
                OnPropertyChanged(nameof(cuentaID));
            }
        }


        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        [StringLength(ConstantLongitudCampo.Len50)]
        public string cuentacontrapartidaID {
            get { return _cuentacontrapartidaID; }
            set {
                _cuentacontrapartidaID = value;
                OnPropertyChanged(nameof(cuentacontrapartidaID));
            }
        }


        /// <summary>
        /// Nullable, so the link to atfgrupoactivo is optional; a null here is passed as it is to
        /// ShoudLoadNavigationProperty.
        /// </summary>
        [Column(TypeName = "bigint")]
        public long? grupoactivoID {
            get { return _grupoactivoID; }
            set {
                _grupoactivoID = value;
                OnPropertyChanged(nameof(grupoactivoID));
            }
        }


        [ForeignKey("grupoactivoID,empresaID"), JsonIgnore]
        public virtual atfgrupoactivo atfgrupoactivo {
            // Passes the cached group's id (null when nothing is cached) together with
            // grupoactivoID. When the check returns false, the cached object is returned as is,
            // and it may be null.
            get {
                return
                    this.ShoudLoadNavigationProperty(_atfgrupoactivo?.id, grupoactivoID)
                        ? LazyLoader.Load(this, ref _atfgrupoactivo)
                        : _atfgrupoactivo;
            }
            // Assigning the navigation leaves grupoactivoID unchanged, so the two can disagree
            // until the key is set too.
            set { _atfgrupoactivo = value; }
        }


        [ForeignKey("perfilcontabID,empresaID"), JsonIgnore]
        public virtual atfperfilcontab atfperfilcontab {
            get {
                return
                    this.ShoudLoadNavigationProperty(_atfperfilcontab?.id, perfilcontabID)
                        ? LazyLoader.Load(this, ref _atfperfilcontab)
                        : _atfperfilcontab;
            }
            set { _atfperfilcontab = value; }
        }


        /// <summary> cuenta que maneja el perfil</summary>
        [ForeignKey("cuentaID,empresaID"), JsonIgnore]
        public virtual cuenta cuenta_cuentaID {
            // The cached account is matched by its codigo against cuentaID, because the foreign
            // key columns are cuentaID and empresaID.
            get {
                return
                    this.ShoudLoadNavigationProperty(_cuenta_cuentaID?.codigo, cuentaID)
                        ? LazyLoader.Load(this, ref _cuenta_cuentaID)
                        : _cuenta_cuentaID;
            }
            set { _cuenta_cuentaID = value; }
        }


        /// <summary>
        /// cuenta con la que se hace contrapartida por concepto de la depreciacion
        /// </summary>
        [ForeignKey("cuentacontrapartidaID,empresaID"), JsonIgnore]
        public virtual cuenta cuentacontrapartida {
            // Same check as cuenta_cuentaID, but against cuentacontrapartidaID. Both properties
            // have the cuenta type but use separate fields, so each one follows its own key.
            get {
                return this.ShoudLoadNavigationProperty(_cuentacontrapartida?.codigo, cuentacontrapartidaID)
                    ? LazyLoader.Load(this, ref _cuentacontrapartida)
                    : _cuentacontrapartida;
            }
            set { _cuentacontrapartida = value; }
        }


        /// <summary>
        /// No ForeignKey attribute is given here. The check compares the cached company's id with
        /// empresaID, which is also part of this row's key.
        /// </summary>
        [JsonIgnore]
        public virtual empresa empresa {
            get { return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

    }
}
