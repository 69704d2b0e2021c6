/*
 * Keeps a categoriagasto with a long id, owned by one empresa and one areadatos, and carrying
 * three separate bool flags: usoproyecto, usogasto and usoproduccion. Scalar setters store and
 * then notify under the property name. The categoriaproyectos collection and the two parent links
 * are left out of JSON and resolved through the injected delegate. The parent links are loaded
 * only when the check of the cached id against the matching key returns true.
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
    public class categoriagasto : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// The three uso flags are independent; nothing here stops them from all being false or all
        /// being true.
        /// </summary>
        private bool _usoproyecto;
        private bool _usogasto;
        private bool _usoproduccion;
        /// <summary>
        /// Key for areadatos; the areadatos getter compares it with the cached row's id.
        /// </summary>
        private int _areadatosID;
        private ICollection<categoriaproyecto> _categoriaproyectos;
        private areadatos _areadatos;
        private empresa _empresa;

        public categoriagasto(Action<object, string> lazyLoader)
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
    
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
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
    
        public bool usoproyecto
        {
            get { return _usoproyecto; }
            set
            {
                _usoproyecto = value;
                OnPropertyChanged("usoproyecto");
            }
        }
    
        public bool usogasto
        {
            get { return _usogasto; }
            set
            {
                _usogasto = value;
                OnPropertyChanged("usogasto");
            }
        }
    
        public bool usoproduccion
        {
            get { return _usoproduccion; }
            set
            {
                _usoproduccion = value;
                OnPropertyChanged("usoproduccion");
            }
        }
    
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
    
        [JsonIgnore]
        public virtual ICollection<categoriaproyecto> categoriaproyectos
        {
            // The field is passed by ref, so the loader may replace the empty set the constructor
            // seeded.
            get { return LazyLoader.Load(this, ref _categoriaproyectos); }
            set { _categoriaproyectos = value; }
        }
    
        [JsonIgnore]
        public virtual areadatos areadatos
        {
            get {
                // areadatos and empresa follow the same pattern: the cached row's id, or null if
                // nothing is cached, is paired with the key, and only a true result goes to Load.
                if (ShoudLoadNavigationProperty(_areadatos?.id, this.areadatosID)) return LazyLoader.Load(this, ref _areadatos);
                else return _areadatos;
            }
            set { _areadatos = value; }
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
        /// Only categoriaproyectos is seeded here; the two parent references start out null.
        /// </summary>
        public categoriagasto()
        {
            categoriaproyectos = new HashSet<categoriaproyecto>();
        }
    }
}
