using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Links a guest entry to a user group through GuestUserId and UserGroupId. No collections are
    /// set up, so the constructor does nothing.
    /// </summary>
    public class GuestUserGroup : BindableBase    {
        private int _Id;
        private int _UserGroupId;

        private int _GuestUserId;

        private GuestUser _GuestUser;

        private UserGroup _UserGroup;


        public GuestUserGroup(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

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
    	/// There are no comments for UserGroupId in the schema.
    	/// </summary>
        public  int UserGroupId
        {
            get { return _UserGroupId; }
            set
            {
                _UserGroupId = value;
                OnPropertyChanged(nameof(UserGroupId));
            }
        }


    	/// <summary>
    	/// There are no comments for GuestUserId in the schema.
    	/// </summary>
        public  int GuestUserId
        {
            get { return _GuestUserId; }
            set
            {
                _GuestUserId = value;
                OnPropertyChanged(nameof(GuestUserId));
            }
        }

    	/// <summary>
    	/// There are no comments for GuestUser in the schema.
    	/// </summary>
        public virtual GuestUser GuestUser
        {
            get
            {
                // Load is called only when the cached guest's Id is judged not to fit GuestUserId.
                // Changing GuestUserId after a load can therefore lead to a reload on the next
                // read.
                if (ShoudLoadNavigationProperty(_GuestUser?.Id, GuestUserId  ))
                {
                    return LazyLoader.Load(this, ref _GuestUser);
                }
                return _GuestUser;
            }
            // Assigning the navigation leaves GuestUserId unchanged and raises no notice.
            set
            {
                _GuestUser = value;
            }
        }

    	/// <summary>
    	/// There are no comments for UserGroup in the schema.
    	/// </summary>
        public virtual UserGroup UserGroup
        {
            get
            {
                // Same check as GuestUser, here against UserGroupId.
                if (ShoudLoadNavigationProperty(_UserGroup?.Id, UserGroupId  ))
                {
                    return LazyLoader.Load(this, ref _UserGroup);
                }
                return _UserGroup;
            }
            set
            {
                _UserGroup = value;
            }
        }


        public GuestUserGroup()
        {
        }


        
    }
}
