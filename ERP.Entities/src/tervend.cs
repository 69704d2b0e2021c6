/*
 * Links a cliente and a vendedor, both of type tercero, under an empresa, with a predet flag, a
 * nullable fupdate and a terceroext string. Setters of scalar properties store the value and then
 * call OnPropertyChanged with the matching name. Each navigation getter passes the cached object's
 * key and its foreign key to ShoudLoadNavigationProperty. When that returns true, it hands the
 * backing field by ref and the navigation name to LazyLoader.Load; otherwise it returns the cached
 * field.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tervend : BindableBase
    {
        #region Construtor

        /// <summary>
        /// Runs the empty parameterless constructor, then stores the delegate that every navigation
        /// getter passes to Load.
        /// </summary>
        public tervend(Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }

        public tervend()
        {
        }

        #endregion

        #region Lazy Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region propiedades

        private int _id;
        public int id
        {
            get {
                return this._id;
            }
            set  {
                this._id = value;
                OnPropertyChanged("id");
            }
        }

        private string _clienteID;
        public string clienteID
        {
            get {
                return this._clienteID;
            }
            set  {
                this._clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        private string _vendedorID;
        public string vendedorID
        {
            get {
                return this._vendedorID;
            }
            set  {
                this._vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        private bool _predet;
        public bool predet
        {
            get {
                return this._predet;
            }
            set  {
                this._predet = value;
                OnPropertyChanged("predet");
            }
        }

        private Nullable<DateTime> _fupdate;
        public Nullable<DateTime> fupdate
        {
            get {
                return this._fupdate;
            }
            set  {
                this._fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        /// <summary>
        /// Plain string with no navigation or key check attached to it in this class.
        /// </summary>
        private string _terceroext;
        public string terceroext
        {
            get {
                return this._terceroext;
            }
            set  {
                this._terceroext = value;
                OnPropertyChanged("terceroext");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get {
                return this._empresaID;
            }
            set  {
                this._empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        #endregion

        #region propiedades de navegacion

        private empresa _empresa;
        public virtual empresa empresa
        {
            get{
                // empresaID is an int, so an unset value reaches the check as 0 while an empty
                // cache gives null.
                if (!base.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return this._empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set{
                this._empresa = value;
            }
        }

        /// <summary>
        /// Both cliente and vendedor are of type tercero, so they are told apart only by their own
        /// backing fields, foreign keys and the names given to Load.
        /// </summary>
        private tercero _cliente;
        public virtual tercero cliente
        {
            get{
                // For example, with clienteID set and nothing cached, _cliente?.id is null, and
                // ShoudLoadNavigationProperty decides from that pair whether Load runs.
                if (!base.ShoudLoadNavigationProperty(this._cliente?.id, this.clienteID))
                    return this._cliente;
                return LazyLoader.Load(this, ref _cliente, "cliente");
            }
            set{
                // Stores the object only; clienteID is not updated and no OnPropertyChanged is
                // raised.
                this._cliente = value;
            }
        }

        private tercero _vendedor;
        public virtual tercero vendedor
        {
            get{
                // Mirrors cliente but checks vendedorID and passes "vendedor", so the two tercero
                // references are loaded and cached separately.
                if (!base.ShoudLoadNavigationProperty(this._vendedor?.id, this.vendedorID))
                    return this._vendedor;
                return LazyLoader.Load(this, ref _vendedor, "vendedor");
            }
            set{
                this._vendedor = value;
            }
        }

        #endregion
    }
}
