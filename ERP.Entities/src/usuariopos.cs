/*
 * Stores a usuario string and a clave string tied to one empresa by empresaID. The single empresa
 * navigation compares the cached empresa's id with empresaID through ShoudLoadNavigationProperty.
 * Only then does it call PocoLoadingExtensions.Load with the LazyLoader delegate. Setters assign
 * and call OnPropertyChanged, and ToString returns the usuario value.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace ERP.Entities
{
    /// <summary>
    /// Default POCO class usuariopos.
    /// </summary>

    public class usuariopos : BindableBase
    {
        public usuariopos()
        {
        }

        public usuariopos(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _id;
            
        /// <summary>
        /// Default id.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value;  OnPropertyChanged("id"); }
        }
    
        /// <summary>
        /// A plain string that shares its name with the usuario class but has no link to it in
        /// code.
        /// </summary>
        private string _usuario;
            
        /// <summary>
        /// Default usuario.
        /// </summary>
        public string usuario
        {
            get { return _usuario; }
            set { _usuario = value;  OnPropertyChanged("usuario"); }
        }
    
        private string _clave;
            
        /// <summary>
        /// Default clave.
        /// </summary>
        public string clave
        {
            get { return _clave; }
            set { _clave = value;  OnPropertyChanged("clave"); }
        }
    
        private int _empresaID;
            
        /// <summary>
        /// Default empresaID.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value;  OnPropertyChanged("empresaID"); }
        }
    
        #endregion




        #region Navigation Properties

        private empresa _empresa;
        
        /// <summary>
        /// Default empresa
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // With no empresa cached, the first argument is null through ?.; empresaID is an
                // int and defaults to 0.
                return ShoudLoadNavigationProperty(_empresa?.id, this.empresaID) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa")
                : _empresa;
            }
            set{
                this._empresa = value;
            }
        }

        #endregion
    
        public override string ToString ()
        {
            // Returns null if usuario was never set.
            return this.usuario;
        }
    }
}
