/*
 * Holds one record of an int id, nombre, a string tipo and empresaID, each passing its own name to
 * OnPropertyChanged when set. It has distrisepara and distriseparavalor collections plus an
 * empresa object, all read through an injected loader delegate. The parameterless constructor
 * starts both collections as empty HashSets, and ToString shows only nombre.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class distriactividad : BindableBase
    {
        private int _id;
        private string _nombre;
        private string _tipo;
        private int _empresaID;
        private ICollection<distrisepara> _distriseparas;
        private ICollection<distriseparavalor> _distriseparavalores;
        private empresa _empresa;
        /// <summary>
        /// Runs this() first, so both collections exist before LazyLoader is stored.
        /// </summary>
        public distriactividad(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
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
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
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
        public virtual ICollection<distrisepara> distriseparas
        {
            get
            {
                // Calls Load on every read, with no key check, passing the field by ref so Load
                // can swap in another collection.
                return LazyLoader.Load(this, ref _distriseparas);
            }
            set
            {
                _distriseparas = value;
            }
        }
        public virtual ICollection<distriseparavalor> distriseparavalores
        {
            get
            {
                return LazyLoader.Load(this, ref _distriseparavalores);
            }
            set
            {
                _distriseparavalores = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                // Checks the cached empresa's id (null when empty) against empresaID before
                // calling Load.
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, _empresaID))
                {
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public distriactividad()
        {
            // Assigned through the plain setters, so no Load or OnPropertyChanged call happens
            // during construction.
            this.distriseparas = new HashSet<distrisepara>();
            this.distriseparavalores = new HashSet<distriseparavalor>();
        }
        public override string ToString()
        {
            // Returns nombre unchanged, so an instance with no nombre displays as null.
            return this.nombre;
        }
    }
}
