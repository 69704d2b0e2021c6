/*
 * Maps one row of the nomina table to a bindable object keyed by the string codigo rather than a
 * numeric id. Several string columns carry System.ComponentModel Editor attributes that name
 * UITypeEditor classes by assembly-qualified string for design-time editing. The estado column
 * also lists its allowed values. Each foreign key pairs with a reference navigation that loads
 * through the lazy-loading delegate only when ShoudLoadNavigationProperty accepts the pair of the
 * cached entity's key and the stored key. The five collections always load. ToString joins code
 * and name for display.
 */
using Fennetix.Common.Core;
using ERP.Entities.Attributes;
using ERP.Entities.Extensions;
using ERP.Entities.Global;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    [Table("nomina")]
    public class nomina : BindableBase
    {
        /// <summary>
        /// Chains to this() so the five collections are empty HashSets before the loader is stored.
        /// </summary>
        public nomina(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null unless the constructor above supplied it. All eleven navigation getters hand it to
        /// Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private String _codigo;
        /// <summary>
        /// A string primary key limited to 5 characters by its column type. ToString shows it
        /// first.
        /// </summary>
        [Key]
        [Column("codigo", Order = 1, TypeName = "nvarchar(5)")]
        [JsonProperty("codigo")]
        [DescriptionResource("nomina_codigo", typeof(Displayers))]
        public String codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                // Raised unconditionally on each set. The name literal must equal the property
                // name for bindings to react.
                OnPropertyChanged("codigo");
            }
        }

        private String _nombre;
        /// <summary>
        /// Up to 20 characters in the column. No length check is made in the setter.
        /// </summary>
        [Column("nombre", Order = 2, TypeName = "nvarchar(20)")]
        [JsonProperty("nombre")]
        [DescriptionResource("nomina_nombre", typeof(Displayers))]
        public String nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private String _patronalID;
        /// <summary>
        /// The tercero getter compares this with _tercero.id, so it holds the key of the related
        /// tercero. Because the editor is named by string, renaming terceroEditor breaks only the
        /// lookup at run time, not the build.
        /// </summary>
        [Column("patronalID", Order = 3, TypeName = "nvarchar(14)")]
        [JsonProperty("patronalID")]
        [DescriptionResource("nomina_patronalID", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.terceroEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String patronalID
        {
            get { return _patronalID; }
            set
            {
                _patronalID = value;
                OnPropertyChanged("patronalID");
            }
        }

        /// <summary>
        /// An integer key that the periocidadnomina getter matches against _periocidadnomina.codigo
        /// rather than an id. The periocidadesnominas collection below is a different type,
        /// periocidadesnomina.
        /// </summary>
        private Int32 _periocidadnominaID;
        [Column("periocidadnominaID", Order = 4)]
        [JsonProperty("periocidadnominaID")]
        [DescriptionResource("nomina_periocidadnominaID", typeof(Displayers))]
        public Int32 periocidadnominaID
        {
            get { return _periocidadnominaID; }
            set
            {
                _periocidadnominaID = value;
                OnPropertyChanged("periocidadnominaID");
            }
        }

        private String _estado;
        /// <summary>
        /// Attributes.Array lists ACTIVO, INACTIVO, RETIRADO and VACACIONES for arraysEditor to
        /// offer. The longest, VACACIONES, has 10 characters and fits nvarchar(15). The setter
        /// itself stores any string, listed or not.
        /// </summary>
        [Column("estado", Order = 5, TypeName = "nvarchar(15)")]
        [JsonProperty("estado")]
        [DescriptionResource("nomina_estado", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.arraysEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Attributes.Array("ACTIVO,INACTIVO,RETIRADO,VACACIONES")]
        public String estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        private String _areacostoID;
        /// <summary>
        /// The areacosto getter compares this with _areacosto.codigo. ccostoID below has the same
        /// 12-character width and is matched the same way against ccosto.codigo.
        /// </summary>
        [Column("areacostoID", Order = 6, TypeName = "nvarchar(12)")]
        [JsonProperty("areacostoID")]
        [DescriptionResource("nomina_areacostoID", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.areacostoEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String areacostoID
        {
            get { return _areacostoID; }
            set
            {
                _areacostoID = value;
                OnPropertyChanged("areacostoID");
            }
        }

        private String _grupoctasID;
        /// <summary>
        /// Unlike areacostoID and ccostoID, this is matched against _grupoctas.id rather than a
        /// codigo.
        /// </summary>
        [Column("grupoctasID", Order = 7, TypeName = "nvarchar(5)")]
        [JsonProperty("grupoctasID")]
        [DescriptionResource("nomina_grupoctasID", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.grupoctasEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String grupoctasID
        {
            get { return _grupoctasID; }
            set
            {
                _grupoctasID = value;
                OnPropertyChanged("grupoctasID");
            }
        }

        private String _ccostoID;
        [Column("ccostoID", Order = 8, TypeName = "nvarchar(12)")]
        [JsonProperty("ccostoID")]
        [DescriptionResource("nomina_ccostoID", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.ccostoEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }

        private String _grupo;
        /// <summary>
        /// Has an editor but no navigation property, so nothing in this class loads a related
        /// entity from it.
        /// </summary>
        [Column("grupo", Order = 9, TypeName = "nvarchar(15)")]
        [JsonProperty("grupo")]
        [DescriptionResource("nomina_grupo", typeof(Displayers))]
        [Editor("ERP.Forms.Editors.entidadCampoEditor, ERP", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String grupo
        {
            get { return _grupo; }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
            }
        }

        private Int32 _empresaID;
        /// <summary>
        /// The only integer key besides periocidadnominaID. It is compared with empresa.id.
        /// </summary>
        [Column("empresaID", Order = 10)]
        [JsonProperty("empresaID")]
        [DescriptionResource("nomina_empresaID", typeof(Displayers))]
        public Int32 empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>
        /// Like the other four collections, this getter calls Load on every read, whatever the keys
        /// hold. It passes the backing field by ref so Load can assign it.
        /// </summary>
        private ICollection<conceptofijo> _conceptofijos;
        [JsonProperty("conceptofijos")]
        [DescriptionResource("nomina_conceptofijos", typeof(Displayers))]
        public virtual ICollection<conceptofijo> conceptofijos
        {
            get { return this.LazyLoader.Load(this, ref this._conceptofijos); }
            set { this._conceptofijos = value; }
        }

        private ICollection<conceptonov> _conceptonov;
        [JsonProperty("conceptonov")]
        [DescriptionResource("nomina_conceptonov", typeof(Displayers))]
        public virtual ICollection<conceptonov> conceptonov
        {
            get { return this.LazyLoader.Load(this, ref this._conceptonov); }
            set { this._conceptonov = value; }
        }

        private ICollection<contrato> _contratos;
        [JsonProperty("contratos")]
        [DescriptionResource("nomina_contratos", typeof(Displayers))]
        public virtual ICollection<contrato> contratos
        {
            get { return this.LazyLoader.Load(this, ref this._contratos); }
            set { this._contratos = value; }
        }

        private ICollection<itnomi> _itnomis;
        [JsonProperty("itnomis")]
        [DescriptionResource("nomina_itnomis", typeof(Displayers))]
        public virtual ICollection<itnomi> itnomis
        {
            get { return this.LazyLoader.Load(this, ref this._itnomis); }
            set { this._itnomis = value; }
        }

        private ICollection<periocidadesnomina> _periocidadesnominas;
        [JsonProperty("periocidadesnominas")]
        [DescriptionResource("nomina_periocidadesnominas", typeof(Displayers))]
        public virtual ICollection<periocidadesnomina> periocidadesnominas
        {
            get { return this.LazyLoader.Load(this, ref this._periocidadesnominas); }
            set { this._periocidadesnominas = value; }
        }

        private areacosto _areacosto;
        [JsonProperty("areacosto")]
        [DescriptionResource("nomina_areacosto", typeof(Displayers))]
        public virtual areacosto areacosto
        {
            // With nothing cached, the ?. operator passes null, so the call is
            // ShoudLoadNavigationProperty(null, areacostoID). Load runs only on a true result;
            // otherwise the cached field, possibly null, is returned.
            get { return this.ShoudLoadNavigationProperty(this._areacosto?.codigo, this.areacostoID) ? this.LazyLoader.Load(this, ref this._areacosto) : this._areacosto; }
            set { this._areacosto = value; }
        }

        private ccosto _ccosto;
        [JsonProperty("ccosto")]
        [DescriptionResource("nomina_ccosto", typeof(Displayers))]
        public virtual ccosto ccosto
        {
            get { return this.ShoudLoadNavigationProperty(this._ccosto?.codigo, this.ccostoID) ? this.LazyLoader.Load(this, ref this._ccosto) : this._ccosto; }
            set { this._ccosto = value; }
        }

        private empresa _empresa;
        [JsonProperty("empresa")]
        [DescriptionResource("nomina_empresa", typeof(Displayers))]
        public virtual empresa empresa
        {
            get { return this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa; }
            set { this._empresa = value; }
        }

        private grupoctas _grupoctas;
        [JsonProperty("grupoctas")]
        [DescriptionResource("nomina_grupoctas", typeof(Displayers))]
        public virtual grupoctas grupoctas
        {
            // Same pattern, but it compares the cached grupoctas id with the string grupoctasID.
            get { return this.ShoudLoadNavigationProperty(this._grupoctas?.id, this.grupoctasID) ? this.LazyLoader.Load(this, ref this._grupoctas) : this._grupoctas; }
            set { this._grupoctas = value; }
        }

        private periocidadnomina _periocidadnomina;
        [JsonProperty("periocidadnomina")]
        [DescriptionResource("nomina_periocidadnomina", typeof(Displayers))]
        public virtual periocidadnomina periocidadnomina
        {
            // Pairs the cached codigo with the integer periocidadnominaID. The setter writes the
            // field with no notification.
            get { return this.ShoudLoadNavigationProperty(this._periocidadnomina?.codigo, this.periocidadnominaID) ? this.LazyLoader.Load(this, ref this._periocidadnomina) : this._periocidadnomina; }
            set { this._periocidadnomina = value; }
        }

        private tercero _tercero;
        [JsonProperty("tercero")]
        [DescriptionResource("nomina_tercero", typeof(Displayers))]
        public virtual tercero tercero
        {
            // Checks _tercero.id against patronalID, the column that holds the tercero's key.
            get { return this.ShoudLoadNavigationProperty(this._tercero?.id, this.patronalID) ? this.LazyLoader.Load(this, ref this._tercero) : this._tercero; }
            set { this._tercero = value; }
        }


        public nomina()
        {
            // Collections start empty through setters that bypass LazyLoader, which this
            // constructor leaves unset.
            this.conceptofijos = new HashSet<conceptofijo>();
            this.conceptonov = new HashSet<conceptonov>();
            this.contratos = new HashSet<contrato>();
            this.itnomis = new HashSet<itnomi>();
            this.periocidadesnominas = new HashSet<periocidadesnomina>();
        }

        public override string ToString()
        {
            // String concatenation treats null as empty. codigo "01" with nombre "GENERAL" gives
            // "01 - GENERAL", and a null nombre gives "01 - ".
            return this.codigo + " - " + this.nombre;
        }
    }
}
