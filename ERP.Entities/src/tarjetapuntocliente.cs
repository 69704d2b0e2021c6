/*
 * Holds a tarjetapuntocliente record that ties a tarjeta to a customer within an empresa, with
 * accumulated point and sales totals and optional dates. Its navigation getters check the cached
 * object's id against the matching key before calling the stored loader delegate. The customer is
 * reached through a tercero navigation that uses clienteID as its key. ToString builds a label
 * from id and that tercero.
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
    public class tarjetapuntocliente : BindableBase
    {
        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the delegate that the three
        /// navigation getters pass to Load.
        /// </summary>
        public tarjetapuntocliente(Action<object, string> lazyLoader) : this()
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
        /// Used as the key of the tercero navigation below; this class has no cliente navigation.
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
        private int _puntosacumulados;
        /// <summary>
        /// Setters only store the value and notify, so any accumulation is done by the caller. Both
        /// totals start at 0.
        /// </summary>
        public int puntosacumulados
        {
            get { return _puntosacumulados; }
            set
            {
                _puntosacumulados = value;
                OnPropertyChanged("puntosacumulados");
            }
        }
        private decimal _ventasacumuladas;
        /// <summary>
        /// A decimal with no range check in its setter.
        /// </summary>
        public decimal ventasacumuladas
        {
            get { return _ventasacumuladas; }
            set
            {
                _ventasacumuladas = value;
                OnPropertyChanged("ventasacumuladas");
            }
        }
        private DateTime? _caducidad;
        public DateTime? caducidad
        {
            get { return _caducidad; }
            set
            {
                _caducidad = value;
                OnPropertyChanged("caducidad");
            }
        }
        private DateTime? _fecharecalcula;
        /// <summary>
        /// Nullable; it stays null until a value is assigned.
        /// </summary>
        public DateTime? fecharecalcula
        {
            get { return _fecharecalcula; }
            set
            {
                _fecharecalcula = value;
                OnPropertyChanged("fecharecalcula");
            }
        }
        private bool _entregada;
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
        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The cached empresa's id, or null when absent, is compared with empresaID before
                // the loader is used.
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
                // The check compares the cached tarjeta's id with tarjetaID; an unset key reaches
                // it as 0.
                if (!ShoudLoadNavigationProperty(_tarjeta?.id, tarjetaID))
                    return _tarjeta;
                return LazyLoader.Load(this, ref _tarjeta);
            }
            set { _tarjeta = value; }
        }
        private tercero _tercero;
        public virtual tercero tercero
        {
            get
            {
                // The cached tercero's id is compared with clienteID, so changing clienteID
                // affects this navigation.
                if (!ShoudLoadNavigationProperty(_tercero?.id, clienteID))
                    return _tercero;
                return LazyLoader.Load(this, ref _tercero);
            }
            set { _tercero = value; }
        }
        public tarjetapuntocliente()
        {
        }
        /// <summary>
        /// Reading tercero here runs its getter, so building the label can call the loader.
        /// </summary>
        public override string ToString()
        {
            // If tercero is null, ?. makes the right part null and concatenation treats it as
            // empty. For example, id 7 then yields "7 - ".
            return id.ToString() + " - " + tercero?.nombrecompleto.ToString();
        }
    }
}
#pragma warning restore CS1591
