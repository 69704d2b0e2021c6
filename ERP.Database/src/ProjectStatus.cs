/*
 * A lookup entry for project states. It holds a code, a description and an IsClosingStatus flag,
 * along with the collection of projects currently in this status. Properties store their values
 * through SetProperty. The constructor starts the status as not deleted and with an empty Projects
 * collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class ProjectStatus : BaseEntity
    {
        private int _id;
        public override int Id 
        { 
        	get 
        	{ 
        		return _id;
        	}
        	set
        	{
                SetProperty(ref _id, value);
            }
        }
        
        private string _code;
        public string Code 
        { 
        	get 
        	{ 
        		return _code;
        	}
        	set
        	{
                SetProperty(ref _code, value);
            }
        }
        
        private string _description;
        public string Description 
        { 
        	get 
        	{ 
        		return _description;
        	}
        	set
        	{
                SetProperty(ref _description, value);
            }
        }
        
        private bool _isClosingStatus;
        /// <summary>
        /// IsClosingStatus is only a stored flag; nothing in this class acts on it. Any meaning of
        /// "closing" is applied by code that reads it.
        /// </summary>
        public bool IsClosingStatus 
        { 
        	get 
        	{ 
        		return _isClosingStatus;
        	}
        	set
        	{
                SetProperty(ref _isClosingStatus, value);
            }
        }
        
        private bool _isDeleted;
        public override bool IsDeleted 
        { 
        	get 
        	{ 
        		return _isDeleted;
        	}
        	set
        	{
                SetProperty(ref _isDeleted, value);
            }
        }
        
        private System.DateTime _createdAt;
        public override DateTime CreatedAt 
        { 
        	get 
        	{ 
        		return _createdAt;
        	}
        	set
        	{
                SetProperty(ref _createdAt, value);
            }
        }
        
        private System.DateTime _updatedAt;
        public override DateTime UpdatedAt 
        { 
        	get 
        	{ 
        		return _updatedAt;
        	}
        	set
        	{
                SetProperty(ref _updatedAt, value);
            }
        }
        
        public ProjectStatus()
        {
            IsDeleted = false;

            // Created here so that adding to Projects on a new status does not fail on null.
            // Because it is an ObservableCollection, adds and removes raise collection-changed
            // notifications.
            Projects = new ObservableCollection<Project>();
        }

        #region Collections

    	/// <summary>
    	/// The setter is public, so a caller can swap in another collection; any handlers attached
    	/// to the old instance stay with the old instance.
    	/// </summary>
    	public virtual ObservableCollection<Project> Projects { get; set; }

    	#endregion

        #region Parent Properties


        #endregion

            


    }
}
