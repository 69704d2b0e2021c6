/*
 * Holds a bindable record keyed by the string codigo. It can point to a parent record of the same
 * type through codigopadre and also holds a collection of that same type. Collection getters
 * always go through LazyLoader.Load. The reference getters for empresa, tercero and the parent
 * first call ShoudLoadNavigationProperty with the cached entity's key and the matching foreign
 * key, and return the cached field when it declines. The constructor seeds both collections with
 * empty HashSet instances, and ToString joins codigo and nombre.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
namespace ERP.Entities
{
    public class unidadorganizativa : BindableBase
    {
        private string _codigo;
        private string _codigopadre;
        private string _nombre;
        private string _responsableID;
        private int _empresaID;
        private ICollection<cargo> _cargos;
        private ICollection<unidadorganizativa> _unidadorganizativas;
        private empresa _empresa;
        private tercero _tercero;
        private unidadorganizativa _unidadorganizativa_codigopadre;
    
        public unidadorganizativa()
        {
            // Both sets are created through the setters before the loader constructor stores its
            // delegate, so a new instance never starts with null collections.
            cargos = new HashSet<cargo>();
            unidadorganizativas = new HashSet<unidadorganizativa>();
        }
    
        public unidadorganizativa(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }
        public string codigopadre
        {
            get { return _codigopadre; }
            set { _codigopadre = value; OnPropertyChanged("codigopadre"); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }
        public string responsableID
        {
            get { return _responsableID; }
            set { _responsableID = value; OnPropertyChanged("responsableID"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public virtual ICollection<cargo> cargos
        {
            get
            {
                return LazyLoader.Load(this, ref _cargos, "cargos");
            }
            set
            {
                _cargos = value;
            }
        }
        public virtual ICollection<unidadorganizativa> unidadorganizativas
        {
            get
            {
                return LazyLoader.Load(this, ref _unidadorganizativas, "unidadorganizativas");
            }
            set
            {
                _unidadorganizativas = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual tercero tercero
        {
            get
            {
                // tercero is keyed by responsableID, not by a property named after it; the cached
                // tercero's id is compared with that string.
                if (!ShoudLoadNavigationProperty(_tercero?.id, responsableID))
                    return _tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set
            {
                _tercero = value;
            }
        }
        public virtual unidadorganizativa unidadorganizativa_codigopadre
        {
            get
            {
                // The parent is matched by comparing its codigo with this record's codigopadre, so
                // the parent link uses the same string key as codigo.
                if (!ShoudLoadNavigationProperty(_unidadorganizativa_codigopadre?.codigo, codigopadre))
                    return _unidadorganizativa_codigopadre;
                return LazyLoader.Load(this, ref _unidadorganizativa_codigopadre, "unidadorganizativa_codigopadre");
            }
            set
            {
                // Replaces the cached parent only; codigopadre keeps its old value until it is
                // assigned separately.
                _unidadorganizativa_codigopadre = value;
            }
        }
    
        public override string ToString()
        {
            // Null parts concatenate as empty text. For example, codigo "10" and nombre "A" give
            // "10  -  A", with two spaces on each side of the dash, and a null nombre gives "10  -
            // ".
            return codigo + "  -  " + nombre;
        }
    }
}
