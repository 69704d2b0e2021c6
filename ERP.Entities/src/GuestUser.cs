using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Entity linking a user account to a guest account. Every setter on a scalar column raises a
    /// change notice; navigation setters do not.
    /// </summary>
    public class GuestUser : BindableBase    {
        private int _Id;
        private int _UserAccountId;

        private int _GuestUserAccountId;

        private string _Description;

        private System.Collections.Generic.ICollection<GuestUserGroup> _Guestusergroups;

        private System.Collections.Generic.ICollection<UserAccountPermission> _Useraccountpermissiones;

        private UserAccount _GuestUserAccount;

        private UserAccount _UserAccount_UserAccountId;


        /// <summary>
        /// Constructor used when a lazy loader is supplied. It runs the parameterless constructor
        /// first, so the collection fields start as empty sets before the loader is stored.
        /// </summary>
        public GuestUser(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used. The navigation getters pass it to
        /// the Load extension as it is.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        
    	/// <summary>
    	/// There are no comments for Id in the schema.
    	/// </summary>
        public  int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }


    	/// <summary>
    	/// There are no comments for UserAccountId in the schema.
    	/// </summary>
        public  int UserAccountId
        {
            get { return _UserAccountId; }
            set
            {
                _UserAccountId = value;
                OnPropertyChanged(nameof(UserAccountId));
            }
        }


    	/// <summary>
    	/// There are no comments for GuestUserAccountId in the schema.
    	/// </summary>
        public  int GuestUserAccountId
        {
            get { return _GuestUserAccountId; }
            set
            {
                _GuestUserAccountId = value;
                OnPropertyChanged(nameof(GuestUserAccountId));
            }
        }


    	/// <summary>
    	/// There are no comments for Description in the schema.
    	/// </summary>
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

    	/// <summary>
    	/// There are no comments for GuestUserGroup in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<GuestUserGroup> Guestusergroups
        {
            get
            {
                // Each read goes through Load with a ref to the field, so whatever Load assigns to
                // the field is what later reads return.
                return LazyLoader.Load(this, ref _Guestusergroups);
            }
            set { _Guestusergroups = value; }
        }

    	/// <summary>
    	/// There are no comments for UserAccountPermission in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<UserAccountPermission> Useraccountpermissiones
        {
            get
            {
                return LazyLoader.Load(this, ref _Useraccountpermissiones);
            }
            set { _Useraccountpermissiones = value; }
        }

    	/// <summary>
    	/// There are no comments for UserAccount in the schema.
    	/// </summary>
        public virtual UserAccount GuestUserAccount
        {
            get
            {
                // Load is called only when ShoudLoadNavigationProperty says the cached account's
                // Id does not settle the match against GuestUserAccountId. Otherwise the cached
                // value is returned, even if it is null.
                if (ShoudLoadNavigationProperty(_GuestUserAccount?.Id, GuestUserAccountId  ))
                {
                    return LazyLoader.Load(this, ref _GuestUserAccount);
                }
                return _GuestUserAccount;
            }
            // Setting the account does not change GuestUserAccountId and raises no change notice.
            // Keep the key in step yourself.
            set
            {
                _GuestUserAccount = value;
            }
        }

    	/// <summary>
    	/// There are no comments for UserAccount_UserAccountId in the schema.
    	/// </summary>
        public virtual UserAccount UserAccount_UserAccountId
        {
            get
            {
                // Same check as GuestUserAccount, here against UserAccountId.
                if (ShoudLoadNavigationProperty(_UserAccount_UserAccountId?.Id, UserAccountId  ))
                {
                    return LazyLoader.Load(this, ref _UserAccount_UserAccountId);
                }
                return _UserAccount_UserAccountId;
            }
            set
            {
                _UserAccount_UserAccountId = value;
            }
        }


        /// <summary>
        /// Both collections start as empty HashSets, so a new guest never shows null collections
        /// before anything is loaded.
        /// </summary>
        public GuestUser()
        {
            Guestusergroups = new System.Collections.Generic.HashSet<GuestUserGroup>();
            Useraccountpermissiones = new System.Collections.Generic.HashSet<UserAccountPermission>();
        }


        
    }
}
