/*
 * Keeps a categoriaproyecto with a long id that points to one categoriagasto and one empresa, with
 * an int tipo and a gsitpedidoservicios collection. Setters store and then notify by property
 * name. Navigations are skipped by JSON and read through the LazyLoader delegate.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using Newtonsoft.Json;
namespace ERP.Entities
{
    public class categoriaproyecto : BindableBase
    {
        private long _id;
        private int _empresaID;
        private long _categoriagastoID;
        /// <summary>
        /// tipo is a bare int; no range is enforced here, and any value is stored and announced.
        /// </summary>
        private int _tipo;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private categoriagasto _categoriagasto;
        private empresa _empresa;

        public categoriaproyecto(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
    
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        /// <summary>
        /// This is a long to match categoriagasto.id, which the categoriagasto getter compares it
        /// with.
        /// </summary>
        public long categoriagastoID
        {
            get { return _categoriagastoID; }
            set
            {
                _categoriagastoID = value;
                OnPropertyChanged("categoriagastoID");
            }
        }
    
        public int tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
    
        [JsonIgnore]
        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            get { return LazyLoader.Load(this, ref _gsitpedidoservicios); }
            set { _gsitpedidoservicios = value; }
        }
    
        [JsonIgnore]
        public virtual categoriagasto categoriagasto
        {
            get {
                // Passes the cached parent's id, or null, together with categoriagastoID. A true
                // answer lets Load supply the parent through the ref field; otherwise the stored
                // reference is returned as is.
                if (ShoudLoadNavigationProperty(_categoriagasto?.id, this.categoriagastoID)) return LazyLoader.Load(this, ref _categoriagasto);
                else return _categoriagasto;
            }
            set { _categoriagasto = value; }
        }
    
        [JsonIgnore]
        public virtual empresa empresa
        {
            get {
                if (ShoudLoadNavigationProperty(_empresa?.id, this.empresaID)) return LazyLoader.Load(this, ref _empresa);
                else return _empresa;
            }
            set { _empresa = value; }
        }

        /// <summary>
        /// Seeding gsitpedidoservicios here also covers the loader constructor, which runs this
        /// constructor first.
        /// </summary>
        public categoriaproyecto()
        {
            gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
        }
    }
}
