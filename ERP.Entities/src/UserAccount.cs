/*
 * Holds one account record with scalar fields, five collections of related rows and a single
 * related tercero. Each scalar setter stores the value and then calls OnPropertyChanged with the
 * property's own name, even when the new value equals the old one. Collection getters hand their
 * backing field to PocoLoadingExtensions.Load along with the LazyLoader delegate. The tercero
 * getter first asks ShoudLoadNavigationProperty whether a load is needed. Navigation setters only
 * replace the backing field and raise no change notification.
 */
using System.ComponentModel;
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
    /// Default POCO class UserAccount.
    /// </summary>

    public class UserAccount : BindableBase
    {
        /// <summary>
        /// Starts every collection as an empty HashSet through its setter, so a new account has
        /// non-null collections before anything is loaded; LazyLoader stays null here.
        /// </summary>
        public UserAccount()
        {
            Guestuseres_GuestUserAccountId = new HashSet<GuestUser>();
            Guestuseres_UserAccountId = new HashSet<GuestUser>();
            Useraccountpermissiones = new HashSet<UserAccountPermission>();
            Useraccountresources = new HashSet<UserAccountResource>();
            Usergroups = new HashSet<UserGroup>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the empty collections exist before the
        /// loader delegate is stored.
        /// </summary>
        public UserAccount(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegate that every navigation getter passes to PocoLoadingExtensions.Load; it is
        /// private and is set only by the constructor that takes it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _Id;
            
        /// <summary>
        /// Default Id.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            // The string given to OnPropertyChanged must match the property name exactly; the same
            // pattern repeats in every scalar setter of these classes.
            set { _Id = value;  OnPropertyChanged("Id"); }
        }
    
        private string _Email;
            
        /// <summary>
        /// Default Email.
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value;  OnPropertyChanged("Email"); }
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
    
        private string _Description;
            
        /// <summary>
        /// Default Description.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value;  OnPropertyChanged("Description"); }
        }
    
        private string _ThirdPartyId;
            
        /// <summary>
        /// Default ThirdPartyId.
        /// </summary>
        public string ThirdPartyId
        {
            get { return _ThirdPartyId; }
            set { _ThirdPartyId = value;  OnPropertyChanged("ThirdPartyId"); }
        }
    
        /// <summary>
        /// Nullable Guid, so HasValue is false until a value is assigned.
        /// </summary>
        private Nullable<System.Guid> _WebUserId;
            
        /// <summary>
        /// Default WebUserId.
        /// </summary>
        public Nullable<System.Guid> WebUserId
        {
            get { return _WebUserId; }
            set { _WebUserId = value;  OnPropertyChanged("WebUserId"); }
        }
    
        #endregion

        #region Navigation Properties

        /// <summary>
        /// Two GuestUser collections hang off this class, told apart only by their suffix, which is
        /// also part of the name string each getter passes to Load.
        /// </summary>
        private ICollection<GuestUser> _Guestuseres_GuestUserAccountId;
        
        /// <summary>
        /// Default Guestuseres
        /// </summary>
        public virtual ICollection<GuestUser> Guestuseres_GuestUserAccountId {
            get
            {
                // Passing the field by ref lets Load assign it in place before its value is
                // returned; the string equals the property name and has to be kept in step with
                // it.
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Guestuseres_GuestUserAccountId, "Guestuseres_GuestUserAccountId");
            }
            set{
                // Replaces the field directly and raises no change notification, unlike the scalar
                // setters.
                this._Guestuseres_GuestUserAccountId = value;
            }
        }

        private ICollection<GuestUser> _Guestuseres_UserAccountId;
        
        /// <summary>
        /// Default Guestuseres
        /// </summary>
        public virtual ICollection<GuestUser> Guestuseres_UserAccountId {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Guestuseres_UserAccountId, "Guestuseres_UserAccountId");
            }
            set{
                this._Guestuseres_UserAccountId = value;
            }
        }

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

        private ICollection<UserAccountResource> _Useraccountresources;
        
        /// <summary>
        /// Default Useraccountresources
        /// </summary>
        public virtual ICollection<UserAccountResource> Useraccountresources {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Useraccountresources, "Useraccountresources");
            }
            set{
                this._Useraccountresources = value;
            }
        }

        private ICollection<UserGroup> _Usergroups;
        
        /// <summary>
        /// Default Usergroups
        /// </summary>
        public virtual ICollection<UserGroup> Usergroups {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Usergroups, "Usergroups");
            }
            set{
                this._Usergroups = value;
            }
        }

        private tercero _tercero;
        
        /// <summary>
        /// Default tercero
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                // The cached tercero's id, or null through ?. when none is cached, is compared
                // with ThirdPartyId by ShoudLoadNavigationProperty; only when it returns true does
                // the getter go through Load, otherwise it returns the field as is.
                return ShoudLoadNavigationProperty(_tercero?.id, this.ThirdPartyId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _tercero, "tercero")
                : _tercero;
            }
            set{
                this._tercero = value;
            }
        }

        #endregion
    
    }
}
