/*
 * Ties an account resource to a module by int ModuleId and holds a ConfigData string alongside.
 * Only the account-resource side has a navigation. Its getter checks ShoudLoadNavigationProperty
 * with the cached resource's Id and UserAccountResourceId before calling
 * PocoLoadingExtensions.Load. Setters assign and then call OnPropertyChanged with the property's
 * name.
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
    /// Default POCO class UserAccountResourceModule.
    /// </summary>

    public class UserAccountResourceModule : BindableBase
    {
        public UserAccountResourceModule()
        {
        }

        public UserAccountResourceModule(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _Id;
            
        /// <summary>
        /// Default Id.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value;  OnPropertyChanged("Id"); }
        }
    
        private int _UserAccountResourceId;
            
        /// <summary>
        /// Default UserAccountResourceId.
        /// </summary>
        public int UserAccountResourceId
        {
            get { return _UserAccountResourceId; }
            set { _UserAccountResourceId = value;  OnPropertyChanged("UserAccountResourceId"); }
        }
    
        /// <summary>
        /// ModuleId has no navigation property here, so nothing in this class loads a module entity
        /// from it.
        /// </summary>
        private int _ModuleId;
            
        /// <summary>
        /// Default ModuleId.
        /// </summary>
        public int ModuleId
        {
            get { return _ModuleId; }
            set { _ModuleId = value;  OnPropertyChanged("ModuleId"); }
        }
    
        /// <summary>
        /// Stored and returned as given; nothing in this class reads or checks it.
        /// </summary>
        private string _ConfigData;
            
        /// <summary>
        /// Default ConfigData.
        /// </summary>
        public string ConfigData
        {
            get { return _ConfigData; }
            set { _ConfigData = value;  OnPropertyChanged("ConfigData"); }
        }
    
        #endregion

        #region Navigation Properties

        private UserAccountResource _UserAccountResource;
        
        /// <summary>
        /// Default UserAccountResource
        /// </summary>
        public virtual UserAccountResource UserAccountResource
        {
            get
            {
                // When the check is false the field is returned as is, which is null if nothing
                // was ever assigned or loaded.
                return ShoudLoadNavigationProperty(_UserAccountResource?.Id, this.UserAccountResourceId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccountResource, "UserAccountResource")
                : _UserAccountResource;
            }
            set{
                this._UserAccountResource = value;
            }
        }

        #endregion
    
    }
}
