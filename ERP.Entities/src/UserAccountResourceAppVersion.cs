/*
 * Links one account resource to one app version through two int keys, with a navigation for each
 * side. Each navigation getter passes the cached entity's Id and the matching key to
 * ShoudLoadNavigationProperty. It calls PocoLoadingExtensions.Load with the LazyLoader delegate
 * only when that returns true. Scalar setters assign and then call OnPropertyChanged with the
 * property's name.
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
    /// Default POCO class UserAccountResourceAppVersion.
    /// </summary>

    public class UserAccountResourceAppVersion : BindableBase
    {
        /// <summary>
        /// Nothing to initialize, as the class has no collections.
        /// </summary>
        public UserAccountResourceAppVersion()
        {
        }

        public UserAccountResourceAppVersion(Action<object, string> lazyLoader) : this()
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
    
        private int _AppVersionId;
            
        /// <summary>
        /// Default AppVersionId.
        /// </summary>
        public int AppVersionId
        {
            get { return _AppVersionId; }
            set { _AppVersionId = value;  OnPropertyChanged("AppVersionId"); }
        }
    
        #endregion

        #region Navigation Properties

        private AppVersion _AppVersion;
        
        /// <summary>
        /// Default AppVersion
        /// </summary>
        public virtual AppVersion AppVersion
        {
            get
            {
                // When no AppVersion is cached, _AppVersion?.Id is null; AppVersionId, being an
                // int, is never null and defaults to 0.
                return ShoudLoadNavigationProperty(_AppVersion?.Id, this.AppVersionId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _AppVersion, "AppVersion")
                : _AppVersion;
            }
            set{
                this._AppVersion = value;
            }
        }

        private UserAccountResource _UserAccountResource;
        
        /// <summary>
        /// Default UserAccountResource
        /// </summary>
        public virtual UserAccountResource UserAccountResource
        {
            get
            {
                return ShoudLoadNavigationProperty(_UserAccountResource?.Id, this.UserAccountResourceId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccountResource, "UserAccountResource")
                : _UserAccountResource;
            }
            set{
                // Only the field changes here; UserAccountResourceId keeps its value.
                this._UserAccountResource = value;
            }
        }

        #endregion
    
    }
}
