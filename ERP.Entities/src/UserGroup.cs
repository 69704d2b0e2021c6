/*
 * Represents a group owned by an account, with an int GroupType, a name and a description. It
 * holds collections of GuestUserGroup and UserAccountPermission rows. The parameterless
 * constructor seeds both collections with empty HashSets, and the lazyLoader constructor chains to
 * it and stores the delegate. Collection getters always go through PocoLoadingExtensions.Load. The
 * UserAccount getter loads only when ShoudLoadNavigationProperty agrees for the cached account's
 * Id and UserAccountId. Scalar setters call OnPropertyChanged with the property name after every
 * assignment.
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
    /// Default POCO class UserGroup.
    /// </summary>

    public class UserGroup : BindableBase
    {
        /// <summary>
        /// Collections start empty rather than null, so a new group's sets can be filled directly.
        /// </summary>
        public UserGroup()
        {
            Guestusergroups = new HashSet<GuestUserGroup>();
            Useraccountpermissiones = new HashSet<UserAccountPermission>();
        }

        public UserGroup(Action<object, string> lazyLoader) : this()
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
    
        /// <summary>
        /// An int with no enum or check here, so any value is accepted.
        /// </summary>
        private int _GroupType;
            
        /// <summary>
        /// Default GroupType.
        /// </summary>
        public int GroupType
        {
            get { return _GroupType; }
            set { _GroupType = value;  OnPropertyChanged("GroupType"); }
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
    
        #endregion

        #region Navigation Properties

        private ICollection<GuestUserGroup> _Guestusergroups;
        
        /// <summary>
        /// Default Guestusergroups
        /// </summary>
        public virtual ICollection<GuestUserGroup> Guestusergroups {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _Guestusergroups, "Guestusergroups");
            }
            set{
                this._Guestusergroups = value;
            }
        }

        /// <summary>
        /// UserAccountPermission rows point at a group through their nullable UserGroupId.
        /// </summary>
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

        private UserAccount _UserAccount;
        
        /// <summary>
        /// Default UserAccount
        /// </summary>
        public virtual UserAccount UserAccount
        {
            get
            {
                // The cached account's Id, or null if none is cached, is compared with
                // UserAccountId before any load.
                return ShoudLoadNavigationProperty(_UserAccount?.Id, this.UserAccountId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccount, "UserAccount")
                : _UserAccount;
            }
            set{
                this._UserAccount = value;
            }
        }

        #endregion
    
    }
}
