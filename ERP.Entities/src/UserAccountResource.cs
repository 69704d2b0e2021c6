/*
 * Models a resource owned by an account, with a name, an int ResourceId, a byte State and a
 * free-form Data string. It also carries three collections and three single related entities.
 * Scalar setters assign and then call OnPropertyChanged with the property name. Collection
 * getters, and the Tenant and UserAccountResourceCompany getters, always call
 * PocoLoadingExtensions.Load. The UserAccount getter first checks ShoudLoadNavigationProperty
 * against UserAccountId. UserAccountPermission, UserAccountResourceAppVersion and
 * UserAccountResourceModule each point back here through a UserAccountResourceId property.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace ERP.Entities
{
    /// <summary>
    /// Default POCO class UserAccountResource.
    /// </summary>

    public class UserAccountResource : BindableBase
    {
        /// <summary>
        /// Fills the three collections with empty HashSets so callers can add to them on a new
        /// instance without null checks.
        /// </summary>
        public UserAccountResource()
        {
            Useraccountpermissiones = new HashSet<UserAccountPermission>();
            Useraccountresourceappversiones = new HashSet<UserAccountResourceAppVersion>();
            Useraccountresourcemodules = new HashSet<UserAccountResourceModule>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, then keeps the delegate for the navigation
        /// getters.
        /// </summary>
        public UserAccountResource(Action<object, string> lazyLoader) : this()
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
    
        private int _UserAccountId;
            
        /// <summary>
        /// Default UserAccountId.
        /// </summary>
        public int UserAccountId
        {
            get { return _UserAccountId; }
            set { _UserAccountId = value;  OnPropertyChanged("UserAccountId"); }
        }
    
        private string _Name;
            
        /// <summary>
        /// Default Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value;  OnPropertyChanged("Name"); }
        }
    
        private int _ResourceId;
            
        /// <summary>
        /// Default ResourceId.
        /// </summary>
        public int ResourceId
        {
            get { return _ResourceId; }
            // ResourceId is a plain int with no navigation property in this class.
            set { _ResourceId = value;  OnPropertyChanged("ResourceId"); }
        }
    
        /// <summary>
        /// A byte, so State ranges from 0 to 255; this class attaches no meaning to its values.
        /// </summary>
        private byte _State;
            
        /// <summary>
        /// Default State.
        /// </summary>
        public byte State
        {
            get { return _State; }
            set { _State = value;  OnPropertyChanged("State"); }
        }
    
        /// <summary>
        /// An unconstrained string; nothing in this class parses or validates it.
        /// </summary>
        private string _Data;
            
        /// <summary>
        /// Default Data.
        /// </summary>
        public string Data
        {
            get { return _Data; }
            set { _Data = value;  OnPropertyChanged("Data"); }
        }
    
        #endregion

        #region Navigation Properties

        private ICollection<UserAccountPermission> _Useraccountpermissiones;
        
        /// <summary>
        /// Default Useraccountpermissiones
        /// </summary>
        public virtual ICollection<UserAccountPermission> Useraccountpermissiones {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Useraccountpermissiones, "Useraccountpermissiones");
            }
            set{
                this._Useraccountpermissiones = value;
            }
        }

        private ICollection<UserAccountResourceAppVersion> _Useraccountresourceappversiones;
        
        /// <summary>
        /// Default Useraccountresourceappversiones
        /// </summary>
        public virtual ICollection<UserAccountResourceAppVersion> Useraccountresourceappversiones {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Useraccountresourceappversiones, "Useraccountresourceappversiones");
            }
            set{
                this._Useraccountresourceappversiones = value;
            }
        }

        private ICollection<UserAccountResourceModule> _Useraccountresourcemodules;
        
        /// <summary>
        /// Default Useraccountresourcemodules
        /// </summary>
        public virtual ICollection<UserAccountResourceModule> Useraccountresourcemodules {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Useraccountresourcemodules, "Useraccountresourcemodules");
            }
            set{
                this._Useraccountresourcemodules = value;
            }
        }

        private Tenant _Tenant;
        
        /// <summary>
        /// Default Tenant
        /// </summary>
        public virtual Tenant Tenant
        {
            get
            {
                // Tenant has no matching key property in this class, so the getter skips the
                // ShoudLoadNavigationProperty check and always passes through Load.
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Tenant, "Tenant");
            }
            set{
                this._Tenant = value;
            }
        }

        private UserAccountResourceCompany _UserAccountResourceCompany;
        
        /// <summary>
        /// Default UserAccountResourceCompany
        /// </summary>
        public virtual UserAccountResourceCompany UserAccountResourceCompany
        {
            get
            {
                // Also loaded without a key check; UserAccountResourceCompany in turn reaches back
                // here by comparing against its own Id.
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccountResourceCompany, "UserAccountResourceCompany");
            }
            set{
                this._UserAccountResourceCompany = value;
            }
        }

        private UserAccount _UserAccount;
        
        /// <summary>
        /// Default UserAccount
        /// </summary>
        public virtual UserAccount UserAccount
        {
            get
            {
                // UserAccountId is the only key this class holds for a single navigation, so only
                // this getter is guarded by ShoudLoadNavigationProperty.
                return ShoudLoadNavigationProperty(_UserAccount?.Id, this.UserAccountId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccount, "UserAccount")
                : _UserAccount;
            }
            set{
                // Setting the entity leaves UserAccountId untouched.
                this._UserAccount = value;
            }
        }

        #endregion
    
    }
}
