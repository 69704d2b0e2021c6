/*
 * Holds a tarjetabonocliente record that links a tarjeta to a cliente within an empresa, with
 * change-notifying scalars. Each of the three navigation getters compares its cached object's id
 * with the matching foreign-key property. It returns the cached object when the check says no load
 * is needed and otherwise calls the stored loader delegate. The setters only swap the cached
 * object.
 */
#pragma warning disable CS1591
namespace ERP.Entities
{
    using System;
    using System.Text.Json.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System.Xml.Serialization;
    using ERP.Entities.Extensions;
    public class tarjetabonocliente : BindableBase
    {
        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the delegate used by all
        /// three navigation getters.
        /// </summary>
        public tarjetabonocliente(Action<object, string> lazyLoader) : this()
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
        private int _tarjetaID;
        public int tarjetaID
        {
            get { return _tarjetaID; }
            set
            {
                _tarjetaID = value;
                OnPropertyChanged("tarjetaID");
            }
        }
        private string _clienteID;
        /// <summary>
        /// A string key, unlike the int tarjetaID and empresaID. The cliente getter compares it
        /// with the cached cliente's id.
        /// </summary>
        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }
        private DateTime? _caducidad;
        /// <summary>
        /// Nullable, so a record with no value here stays null rather than taking a default date.
        /// </summary>
        public DateTime? caducidad
        {
            get { return _caducidad; }
            set
            {
                _caducidad = value;
                OnPropertyChanged("caducidad");
            }
        }
        private bool _entregada;
        /// <summary>
        /// Defaults to false until assigned.
        /// </summary>
        public bool entregada
        {
            get { return _entregada; }
            set
            {
                _entregada = value;
                OnPropertyChanged("entregada");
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
        private cliente _cliente;
        public virtual cliente cliente
        {
            get
            {
                // Nothing cached gives null on the left side, so the check receives null and
                // clienteID.
                if (!ShoudLoadNavigationProperty(_cliente?.id, clienteID))
                    return _cliente;
                return LazyLoader.Load(this, ref _cliente);
            }
            // Assigning a cliente leaves clienteID as it was, so the key and the cached object can
            // differ until one is updated.
            set { _cliente = value; }
        }
        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            set { _empresa = value; }
        }
        private tarjeta _tarjeta;
        public virtual tarjeta tarjeta
        {
            get
            {
                // Same pattern keyed by the int tarjetaID; an unset tarjetaID reaches the check as
                // 0.
                if (!ShoudLoadNavigationProperty(_tarjeta?.id, tarjetaID))
                    return _tarjeta;
                return LazyLoader.Load(this, ref _tarjeta);
            }
            set { _tarjeta = value; }
        }
        /// <summary>
        /// Initialises nothing, so all three navigation fields start null.
        /// </summary>
        public tarjetabonocliente()
        {
        }
    }
}
#pragma warning restore CS1591
