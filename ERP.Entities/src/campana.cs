/*
 * Keeps a campana row as a bindable object. Each scalar setter stores its value and then raises a
 * change notice under the property's own name. The three collections and the crmentidad link are
 * left out of JSON and read through the injected LazyLoader delegate. The parameterless
 * constructor seeds the collections with empty HashSets, and the delegate constructor runs it
 * first, so both paths start with non-null backing sets.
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
    public class campana : BindableBase
    {
        private int _id;
        private string _nombre;
        private string _tipocampana;
        private ICollection<cliente> _clientes;
        private ICollection<oportunidad> _oportunidades;
        private ICollection<prospecto> _prospectos;
        private crmentidad _crmentidad;

        /// <summary>
        /// Only this constructor sets LazyLoader. Objects built with the parameterless one keep it
        /// null, and their navigation getters still hand that null to Load.
        /// </summary>
        public campana(Action<object, string> lazyLoader)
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
    
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
    
        public string tipocampana
        {
            get { return _tipocampana; }
            set
            {
                _tipocampana = value;
                OnPropertyChanged("tipocampana");
            }
        }
    
        [JsonIgnore]
        public virtual ICollection<cliente> clientes
        {
            // The backing field goes by ref, so Load can fill it in place and later reads see what
            // it stored.
            get { return LazyLoader.Load(this, ref _clientes); }
            set { _clientes = value; }
        }
    
        [JsonIgnore]
        public virtual ICollection<oportunidad> oportunidades
        {
            get { return LazyLoader.Load(this, ref _oportunidades); }
            set { _oportunidades = value; }
        }
    
        [JsonIgnore]
        public virtual ICollection<prospecto> prospectos
        {
            get { return LazyLoader.Load(this, ref _prospectos); }
            set { _prospectos = value; }
        }
    
        [JsonIgnore]
        public virtual crmentidad crmentidad
        {
            get {
                // The cached row's id, or null when nothing is cached, is checked against this
                // campana's own id rather than a separate key. The loader is consulted only when
                // that check returns true.
                if (ShoudLoadNavigationProperty(_crmentidad?.id, this.id)) return LazyLoader.Load(this, ref _crmentidad);
                else return _crmentidad;
            }
            set { _crmentidad = value; }
        }

        public campana()
        {
            clientes = new HashSet<cliente>();
            oportunidades = new HashSet<oportunidad>();
            prospectos = new HashSet<prospecto>();
        }
    }
}
