/*
 * Keeps a causperdioportu with an int id and a causa text under one empresa, along with the
 * oportunidades tied to it. Setters store and then notify by property name. The oportunidades
 * collection and the empresa link are left out of JSON and read through the LazyLoader delegate.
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
    public class causperdioportu : BindableBase
    {
        private int _id;
        private string _causa;
        private int _empresaID;
        private ICollection<oportunidad> _oportunidades;
        private empresa _empresa;

        public causperdioportu(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
        
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        /// <summary>
        /// There is no length or emptiness check, so a null or empty causa is stored and announced.
        /// </summary>
        public string causa
        {
            get { return _causa; }
            set
            {
                _causa = value;
                OnPropertyChanged("causa");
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
    
        [JsonIgnore]
        public virtual ICollection<oportunidad> oportunidades
        {
            // Load receives the field by ref, so whatever it places there is what later reads
            // return.
            get { return LazyLoader.Load(this, ref _oportunidades); }
            set { _oportunidades = value; }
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
        /// oportunidades starts as an empty set; the empresa reference stays null until it is
        /// assigned or loaded.
        /// </summary>
        public causperdioportu()
        {
            oportunidades = new HashSet<oportunidad>();
        }
    }
}
