/*
 * Maps one row of the niiftaxonomia table to a bindable object. Each column is a property whose
 * setter stores the value and raises a change notification. Each related row or set of rows is a
 * navigation property read through a lazy-loading delegate. The foreign keys empresaID,
 * taxocomponenteID and xbrlcID each pair with a reference navigation whose getter compares the
 * cached entity's id with that key before it calls Load. Constructing with the loader runs the
 * parameterless constructor first, so the collection is an empty set before the loader is stored.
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
    [Table("niiftaxonomia")]
    public class niiftaxonomia : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so niifcuentamapxbrl is already an empty
        /// HashSet when the loader is kept. The collection setter writes its field directly and
        /// never touches LazyLoader, which is still null at that point.
        /// </summary>
        public niiftaxonomia(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and assigned only by the constructor above, so on an instance built with the
        /// parameterless constructor it stays null. Every navigation getter hands it to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private Int32 _id;
        /// <summary>
        /// The Order values on the Column attributes run 1 to 9 across the columns, and id is
        /// first.
        /// </summary>
        [Key]
        [Column("id", Order = 1)]
        [JsonProperty("id")]
        [DescriptionResource("niiftaxonomia_id", typeof(Displayers))]
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                // Raised on every assignment, even when the value is unchanged, because no
                // comparison is made. The string must match the property name, or listeners bound
                // to id will not see the change.
                OnPropertyChanged("id");
            }
        }

        private Int32 _empresaID;
        [Column("empresaID", Order = 2)]
        [JsonProperty("empresaID")]
        [DescriptionResource("niiftaxonomia_empresaID", typeof(Displayers))]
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
        /// Compared with niiftaxocomponente.id in the getter of that navigation below, so it holds
        /// the key of the related niiftaxocomponente.
        /// </summary>
        private Int32 _taxocomponenteID;
        [Column("taxocomponenteID", Order = 3)]
        [JsonProperty("taxocomponenteID")]
        [DescriptionResource("niiftaxonomia_taxocomponenteID", typeof(Displayers))]
        public Int32 taxocomponenteID
        {
            get { return _taxocomponenteID; }
            set
            {
                _taxocomponenteID = value;
                OnPropertyChanged("taxocomponenteID");
            }
        }

        private Int32 _idx;
        [Column("idx", Order = 4)]
        [JsonProperty("idx")]
        [DescriptionResource("niiftaxonomia_idx", typeof(Displayers))]
        public Int32 idx
        {
            get { return _idx; }
            set
            {
                _idx = value;
                OnPropertyChanged("idx");
            }
        }

        /// <summary>
        /// The only nullable integer column in this class, so a row can leave it empty. No
        /// navigation property here reads it.
        /// </summary>
        private Int32? _idxpadreID;
        [Column("idxpadreID", Order = 5)]
        [JsonProperty("idxpadreID")]
        [DescriptionResource("niiftaxonomia_idxpadreID", typeof(Displayers))]
        public Int32? idxpadreID
        {
            get { return _idxpadreID; }
            set
            {
                _idxpadreID = value;
                OnPropertyChanged("idxpadreID");
            }
        }

        /// <summary>
        /// Holds the id of a niifxbrlc row. The niifxbrlc getter compares it with _niifxbrlc.id,
        /// and niifxbrlc.niiftaxonomias is the collection on the other side.
        /// </summary>
        private Int32 _xbrlcID;
        [Column("xbrlcID", Order = 6)]
        [JsonProperty("xbrlcID")]
        [DescriptionResource("niiftaxonomia_xbrlcID", typeof(Displayers))]
        public Int32 xbrlcID
        {
            get { return _xbrlcID; }
            set
            {
                _xbrlcID = value;
                OnPropertyChanged("xbrlcID");
            }
        }

        private String _nombre;
        /// <summary>
        /// TypeName limits the column to 150 characters. The setter does not check the length.
        /// </summary>
        [Column("nombre", Order = 7, TypeName = "nvarchar(150)")]
        [JsonProperty("nombre")]
        [DescriptionResource("niiftaxonomia_nombre", typeof(Displayers))]
        public String nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private String _prefijo;
        [Column("prefijo", Order = 8, TypeName = "nvarchar(10)")]
        [JsonProperty("prefijo")]
        [DescriptionResource("niiftaxonomia_prefijo", typeof(Displayers))]
        public String prefijo
        {
            get { return _prefijo; }
            set
            {
                _prefijo = value;
                OnPropertyChanged("prefijo");
            }
        }

        private String _tipo;
        /// <summary>
        /// nvarchar(1) holds a single character per row.
        /// </summary>
        [Column("tipo", Order = 9, TypeName = "nvarchar(1)")]
        [JsonProperty("tipo")]
        [DescriptionResource("niiftaxonomia_tipo", typeof(Displayers))]
        public String tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        private ICollection<niifcuentamapxbrl> _niifcuentamapxbrl;
        [JsonProperty("niifcuentamapxbrl")]
        [DescriptionResource("niiftaxonomia_niifcuentamapxbrl", typeof(Displayers))]
        public virtual ICollection<niifcuentamapxbrl> niifcuentamapxbrl
        {
            // Always goes through Load with no key check, passing the backing field by ref so the
            // call can assign it. A collection has no single foreign key to compare, unlike the
            // reference navigations below.
            get { return this.LazyLoader.Load(this, ref this._niifcuentamapxbrl); }
            set { this._niifcuentamapxbrl = value; }
        }

        private empresa _empresa;
        [JsonProperty("empresa")]
        [DescriptionResource("niiftaxonomia_empresa", typeof(Displayers))]
        public virtual empresa empresa
        {
            // When _empresa is null, the ?. operator passes null, so the call is
            // ShoudLoadNavigationProperty(null, empresaID). Load runs only if that returns true;
            // otherwise the cached field is returned as it is. The setter writes the field without
            // raising a notification.
            get { return this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa; }
            set { this._empresa = value; }
        }

        private niiftaxocomponente _niiftaxocomponente;
        [JsonProperty("niiftaxocomponente")]
        [DescriptionResource("niiftaxonomia_niiftaxocomponente", typeof(Displayers))]
        public virtual niiftaxocomponente niiftaxocomponente
        {
            get { return this.ShoudLoadNavigationProperty(this._niiftaxocomponente?.id, this.taxocomponenteID) ? this.LazyLoader.Load(this, ref this._niiftaxocomponente) : this._niiftaxocomponente; }
            set { this._niiftaxocomponente = value; }
        }

        private niifxbrlc _niifxbrlc;
        [JsonProperty("niifxbrlc")]
        [DescriptionResource("niiftaxonomia_niifxbrlc", typeof(Displayers))]
        public virtual niifxbrlc niifxbrlc
        {
            get { return this.ShoudLoadNavigationProperty(this._niifxbrlc?.id, this.xbrlcID) ? this.LazyLoader.Load(this, ref this._niifxbrlc) : this._niifxbrlc; }
            set { this._niifxbrlc = value; }
        }


        public niiftaxonomia()
        {
            // Starts the collection empty so callers can add to it before any load. It is assigned
            // through the setter, which does not use LazyLoader, because LazyLoader is not yet set
            // here.
            this.niifcuentamapxbrl = new HashSet<niifcuentamapxbrl>();
        }
    }
}
