/*
 * Maps one row of the niifxbrlc table, keyed by id and tied to a company by empresaID, to a
 * bindable object whose column setters raise change notifications. It exposes three collection
 * navigations. Two hold niiftaxocalc rows, and one holds the niiftaxonomia rows whose xbrlcID
 * points at this id. There is also a reference to its empresa. The collections always go through
 * the lazy-loading delegate. The empresa reference loads only when ShoudLoadNavigationProperty
 * accepts the pair of the cached empresa id and empresaID.
 */
using Fennetix.Common.Core;
using ERP.Entities.Attributes;
using ERP.Entities.Extensions;
using ERP.Entities.Global;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    [Table("niifxbrlc")]
    public class niifxbrlc : BindableBase
    {
        /// <summary>
        /// Runs the parameterless constructor first, so all three collections are empty HashSets
        /// before the loader is kept.
        /// </summary>
        public niifxbrlc(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used alone. Each navigation getter
        /// passes it to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private Int32 _id;
        [Key]
        [Column("id", Order = 1)]
        [JsonProperty("id")]
        [DescriptionResource("niifxbrlc_id", typeof(Displayers))]
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                // Fires on every assignment, equal value or not. The literal must track the
                // property name if it is renamed.
                OnPropertyChanged("id");
            }
        }

        private Int32 _empresaID;
        [Column("empresaID", Order = 2)]
        [JsonProperty("empresaID")]
        [DescriptionResource("niifxbrlc_empresaID", typeof(Displayers))]
        public Int32 empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private String _codigo;
        /// <summary>
        /// Up to 18 characters by column type. The setter accepts any length.
        /// </summary>
        [Column("codigo", Order = 3, TypeName = "nvarchar(18)")]
        [JsonProperty("codigo")]
        [DescriptionResource("niifxbrlc_codigo", typeof(Displayers))]
        public String codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        private String _referencia;
        /// <summary>
        /// At nvarchar(250), the widest text column in this table.
        /// </summary>
        [Column("referencia", Order = 4, TypeName = "nvarchar(250)")]
        [JsonProperty("referencia")]
        [DescriptionResource("niifxbrlc_referencia", typeof(Displayers))]
        public String referencia
        {
            get { return _referencia; }
            set
            {
                _referencia = value;
                OnPropertyChanged("referencia");
            }
        }

        /// <summary>
        /// Both this collection and the next hold niiftaxocalc but keep separate backing fields, so
        /// each getter loads into its own field. Their suffixes keep them apart and are repeated in
        /// the JsonProperty and resource names, which must stay in step.
        /// </summary>
        private ICollection<niiftaxocalc> _niiftaxocalcs_xbrlcID;
        [JsonProperty("niiftaxocalcs_xbrlcID")]
        [DescriptionResource("niifxbrlc_niiftaxocalcs_xbrlcID", typeof(Displayers))]
        public virtual ICollection<niiftaxocalc> niiftaxocalcs_xbrlcID
        {
            get { return this.LazyLoader.Load(this, ref this._niiftaxocalcs_xbrlcID); }
            set { this._niiftaxocalcs_xbrlcID = value; }
        }

        private ICollection<niiftaxocalc> _niiftaxocalcs_xbrlcpadreID;
        [JsonProperty("niiftaxocalcs_xbrlcpadreID")]
        [DescriptionResource("niifxbrlc_niiftaxocalcs_xbrlcpadreID", typeof(Displayers))]
        public virtual ICollection<niiftaxocalc> niiftaxocalcs_xbrlcpadreID
        {
            get { return this.LazyLoader.Load(this, ref this._niiftaxocalcs_xbrlcpadreID); }
            set { this._niiftaxocalcs_xbrlcpadreID = value; }
        }

        private ICollection<niiftaxonomia> _niiftaxonomias;
        [JsonProperty("niiftaxonomias")]
        [DescriptionResource("niifxbrlc_niiftaxonomias", typeof(Displayers))]
        public virtual ICollection<niiftaxonomia> niiftaxonomias
        {
            // The other side of niiftaxonomia.niifxbrlc. Reading it, including during Newtonsoft
            // serialization through the JsonProperty getter, calls Load.
            get { return this.LazyLoader.Load(this, ref this._niiftaxonomias); }
            set { this._niiftaxonomias = value; }
        }

        private empresa _empresa;
        [JsonProperty("empresa")]
        [DescriptionResource("niifxbrlc_empresa", typeof(Displayers))]
        public virtual empresa empresa
        {
            // Passes the cached empresa's id, or null when none is cached, together with
            // empresaID. Load runs only on a true result.
            get { return this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa; }
            set { this._empresa = value; }
        }


        public niifxbrlc()
        {
            // Empty sets, assigned through setters that skip LazyLoader, so callers can add rows
            // before any load.
            this.niiftaxocalcs_xbrlcID = new HashSet<niiftaxocalc>();
            this.niiftaxocalcs_xbrlcpadreID = new HashSet<niiftaxocalc>();
            this.niiftaxonomias = new HashSet<niiftaxonomia>();
        }
    }
}
