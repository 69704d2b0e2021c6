/*
 * Holds a tarjeta record with change-notifying scalars, two child collections and an empresa
 * reference. The collection getters always go through the stored loader delegate. The empresa
 * getter first compares the cached empresa's id with empresaID. ToString shows the nombre value.
 */
#pragma warning disable CS1591
namespace ERP.Entities
{
    using System;
    using System.Text.Json.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System.Xml.Serialization;
    using ERP.Entities.Extensions;
    public class tarjeta : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor, so both collections exist before the loader
        /// delegate is stored.
        /// </summary>
        public tarjeta(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private string _tipo;
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private ICollection<tarjetabonocliente> _tarjetabonoclientes;
        public virtual ICollection<tarjetabonocliente> tarjetabonoclientes
        {
            // Calls Load on every read with no key check. The same holds for tarjetapuntoclientes
            // below.
            get { return LazyLoader.Load(this, ref _tarjetabonoclientes); }
            set { _tarjetabonoclientes = value; }
        }
        private ICollection<tarjetapuntocliente> _tarjetapuntoclientes;
        public virtual ICollection<tarjetapuntocliente> tarjetapuntoclientes
        {
            get { return LazyLoader.Load(this, ref _tarjetapuntoclientes); }
            set { _tarjetapuntoclientes = value; }
        }
        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The cached empresa's id, or null when nothing is cached, is checked against
                // empresaID; a false result returns the cached field unchanged.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            set { _empresa = value; }
        }
        /// <summary>
        /// Starts both child collections as empty HashSets, so they are non-null even without a
        /// loader.
        /// </summary>
        public tarjeta()
        {
            tarjetabonoclientes = new HashSet<tarjetabonocliente>();
            tarjetapuntoclientes = new HashSet<tarjetapuntocliente>();
        }
        /// <summary>
        /// Returns nombre unchanged, so an unset nombre yields null rather than an empty string.
        /// </summary>
        public override string ToString()
        {
            return nombre;
        }
    }
}
#pragma warning restore CS1591
