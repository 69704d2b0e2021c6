/*
 * Stores a row that joins a cliente, a tercero referenced through cobradorID and an empresa, plus
 * a predet flag. Each scalar setter stores the value and then calls OnPropertyChanged with the
 * property's name. Each reference navigation passes the cached object's key and its foreign key to
 * ShoudLoadNavigationProperty. When that returns false, the cached field is returned as is;
 * otherwise LazyLoader.Load is given the field by ref and the navigation name to fill and return
 * it.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tercob : BindableBase
    {
        #region Construtor

        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the delegate that Load
        /// receives on navigation reads.
        /// </summary>
        public tercob(Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }

        public tercob()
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

        private string _cobradorID;
        public string cobradorID
        {
            get {
                return this._cobradorID;
            }
            set  {
                this._cobradorID = value;
                OnPropertyChanged("cobradorID");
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

        private cliente _cliente;
        public virtual cliente cliente
        {
            get{
                // The null-conditional ?.id yields null when no cliente is cached, so the check
                // receives null instead of throwing; clienteID is a string key here.
                if (!base.ShoudLoadNavigationProperty(this._cliente?.id, this.clienteID))
                    return this._cliente;
                return LazyLoader.Load(this, ref _cliente, "cliente");
            }
            set{
                // Assigning a navigation only stores the object: it raises no OnPropertyChanged
                // and leaves clienteID unchanged, so the key and the object are kept in step by
                // the caller.
                this._cliente = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get{
                // empresaID is an int, so for a new row the check receives 0 as the foreign key
                // until it is set.
                if (!base.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return this._empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set{
                this._empresa = value;
            }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            get{
                // The key check for this navigation uses cobradorID, while Load receives the name
                // "tercero", so the foreign key and the navigation name differ here.
                if (!base.ShoudLoadNavigationProperty(this._tercero?.id, this.cobradorID))
                    return this._tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set{
                this._tercero = value;
            }
        }

        #endregion
    }
}
