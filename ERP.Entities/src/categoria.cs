/*
 * Keeps a categoria with a numeric id, codigo and nombre under one empresa. Its only navigation,
 * empresa, is hidden from JSON and goes through the LazyLoader delegate when the check of the
 * cached empresa.id against empresaID returns true.
 */
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using Newtonsoft.Json;
namespace ERP.Entities
{
    public class categoria : BindableBase
    {
        private int _id;
        private string _codigo;
        private string _nombre;
        private int _empresaID;
        private empresa _empresa;

        /// <summary>
        /// There are no collections to seed, so chaining to the empty constructor only keeps both
        /// creation paths alike; setting LazyLoader is all this overload adds.
        /// </summary>
        public categoria(Action<object, string> lazyLoader)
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
        public virtual empresa empresa
        {
            get {
                // When the check returns false, _empresa comes back as stored, which is null if it
                // was never assigned or loaded.
                if (ShoudLoadNavigationProperty(_empresa?.id, this.empresaID)) return LazyLoader.Load(this, ref _empresa);
                else return _empresa;
            }
            set { _empresa = value; }
        }

        public categoria()
        {
        }
    }
}
