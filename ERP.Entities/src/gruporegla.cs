/*
 * Stores a named group that can be switched on or off, with the regla rows under it, for an
 * empresa. It also keeps four text fields (tipo, tipocomision, tipometrica, metrica) as strings
 * without validation. Each scalar setter saves the value and raises a change notification naming
 * the property. reglas is read through the injected loader and starts as an empty HashSet. empresa
 * is returned from cache or loaded depending on ShoudLoadNavigationProperty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class gruporegla : BindableBase
    {
        private int _id;
        private string _nombre;
        /// <summary>
        /// Starts false for new instances.
        /// </summary>
        private bool _activo;
        private string _tipo;
        private string _tipocomision;
        private string _tipometrica;
        private string _metrica;
        private int _empresaID;
        private ICollection<regla> _reglas;
        private empresa _empresa;

        /// <summary>
        /// Runs the parameterless constructor first so reglas exists, then keeps the loader used by
        /// both navigation getters.
        /// </summary>
        public gruporegla(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                this.OnPropertyChanged("nombre");
            }
        }
        public bool activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                this.OnPropertyChanged("activo");
            }
        }
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                this.OnPropertyChanged("tipo");
            }
        }
        public string tipocomision
        {
            get { return _tipocomision; }
            set
            {
                _tipocomision = value;
                this.OnPropertyChanged("tipocomision");
            }
        }
        public string tipometrica
        {
            get { return _tipometrica; }
            set
            {
                _tipometrica = value;
                this.OnPropertyChanged("tipometrica");
            }
        }
        public string metrica
        {
            get { return _metrica; }
            set
            {
                _metrica = value;
                // Listeners match on this string, so it must stay in step with the property name.
                this.OnPropertyChanged("metrica");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }
        public virtual ICollection<regla> reglas
        {
            // ref passes the field itself into Load, not a copy of its current reference.
            get { return LazyLoader.Load(this, ref _reglas); }
            set { _reglas = value; }
        }

        public virtual empresa empresa
        {
            get 
            {
                // The cached id arrives as null when nothing is cached, which is distinct from an
                // id of 0.
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            // Replacing the reference raises no notification and does not change empresaID.
            set { _empresa = value; }
        }

        public gruporegla()
        {
            this.reglas = new HashSet<regla>();
        }
    }
}
