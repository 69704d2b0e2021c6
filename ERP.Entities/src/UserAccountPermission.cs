/*
 * Represents one permission row carrying an account key, a ModuleId and an OperationId, plus three
 * nullable keys to a user group, a guest user and an account resource. Scalar setters store the
 * value and report it through OnPropertyChanged. Each of the four single-entity navigations
 * compares the cached entity's Id with its matching key via ShoudLoadNavigationProperty. Only when
 * that check passes does the getter route through PocoLoadingExtensions.Load with the LazyLoader
 * delegate. There are no collection properties, so the parameterless constructor has nothing to
 * initialize.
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
    /// Default POCO class UserAccountPermission.
    /// </summary>

    public class UserAccountPermission : BindableBase
    {
        /// <summary>
        /// Empty because the class has no collections; LazyLoader stays null when this constructor
        /// is used alone.
        /// </summary>
        public UserAccountPermission()
        {
        }

        /// <summary>
        /// Runs the empty constructor, then stores the delegate that each navigation getter later
        /// hands to Load.
        /// </summary>
        public UserAccountPermission(Action<object, string> lazyLoader) : this()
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
            // Non-nullable, so every permission carries an account key; it holds 0 until one is
            // set.
            set { _UserAccountId = value;  OnPropertyChanged("UserAccountId"); }
        }
    
        /// <summary>
        /// The three nullable keys may each be null independently; the getters pass them unchanged
        /// to ShoudLoadNavigationProperty.
        /// </summary>
        private Nullable<int> _UserGroupId;
            
        /// <summary>
        /// Default UserGroupId.
        /// </summary>
        public Nullable<int> UserGroupId
        {
            get { return _UserGroupId; }
            set { _UserGroupId = value;  OnPropertyChanged("UserGroupId"); }
        }
    
        private Nullable<int> _GuestUserId;
            
        /// <summary>
        /// Default GuestUserId.
        /// </summary>
        public Nullable<int> GuestUserId
        {
            get { return _GuestUserId; }
            set { _GuestUserId = value;  OnPropertyChanged("GuestUserId"); }
        }
    
        private Nullable<int> _UserAccountResourceId;
            
        /// <summary>
        /// Default UserAccountResourceId.
        /// </summary>
        public Nullable<int> UserAccountResourceId
        {
            get { return _UserAccountResourceId; }
            set { _UserAccountResourceId = value;  OnPropertyChanged("UserAccountResourceId"); }
        }
    
        /// <summary>
        /// ModuleId and OperationId are strings here, unlike the int ModuleId on
        /// UserAccountResourceModule.
        /// </summary>
        private string _ModuleId;
            
        /// <summary>
        /// Default ModuleId.
        /// </summary>
        public string ModuleId
        {
            get { return _ModuleId; }
            set { _ModuleId = value;  OnPropertyChanged("ModuleId"); }
        }
    
        private string _OperationId;
            
        /// <summary>
        /// Default OperationId.
        /// </summary>
        public string OperationId
        {
            get { return _OperationId; }
            set { _OperationId = value;  OnPropertyChanged("OperationId"); }
        }
    
        #endregion

        #region Navigation Properties

        private GuestUser _GuestUser;
        
        /// <summary>
        /// Default GuestUser
        /// </summary>
        public virtual GuestUser GuestUser
        {
            get
            {
                // ?. yields null when no GuestUser is cached, so the first argument is null in
                // that case; when the check is false the cached field, possibly null, is returned
                // without calling Load.
                return ShoudLoadNavigationProperty(_GuestUser?.Id, this.GuestUserId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _GuestUser, "GuestUser")
                : _GuestUser;
            }
            set{
                this._GuestUser = value;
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
                // Same check as the other navigations, but compared against the non-nullable
                // UserAccountId.
                return ShoudLoadNavigationProperty(_UserAccount?.Id, this.UserAccountId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccount, "UserAccount")
                : _UserAccount;
            }
            set{
                // Setting the entity leaves UserAccountId unchanged, so the two can differ until
                // one is updated; the getter's comparison sees both values.
                this._UserAccount = value;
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
                this._UserAccountResource = value;
            }
        }

        private UserGroup _UserGroup;
        
        /// <summary>
        /// Default UserGroup
        /// </summary>
        public virtual UserGroup UserGroup
        {
            get
            {
                return ShoudLoadNavigationProperty(_UserGroup?.Id, this.UserGroupId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserGroup, "UserGroup")
                : _UserGroup;
            }
            set{
                this._UserGroup = value;
            }
        }

        #endregion
    
    }
}
