/*
 * Links a project row to a father row, so parent/child structure lives in separate link entities
 * rather than in a parent id on ProjectRow. Because each link is its own entity, one row can have
 * several father links. No check here stops ProjectRowId from equalling FatherProjectRowId. Both
 * ids store their values through SetProperty and pair with ProjectRow and FatherProjectRow.
 */
using System;

namespace ERP.Database
{
    public class ProjectRowHierarchy : BaseEntity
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
        
        private int _projectRowId;
        public int ProjectRowId 
        { 
        	get 
        	{ 
        		return _projectRowId;
        	}
        	set
        	{
                SetProperty(ref _projectRowId, value);
            }
        }
        
        private int _fatherProjectRowId;
        /// <summary>
        /// FatherProjectRowId is non-nullable, so a row with no father is represented by having no
        /// link row, not by a null father id.
        /// </summary>
        public int FatherProjectRowId 
        { 
        	get 
        	{ 
        		return _fatherProjectRowId;
        	}
        	set
        	{
                SetProperty(ref _fatherProjectRowId, value);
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
        
        public ProjectRowHierarchy()
        {

            // A new link starts as not deleted; soft deletion keeps the record instead of removing
            // it.
            IsDeleted = false; 
        }

        #region Collections


        #endregion

        #region Parent Properties

        public virtual ProjectRow ProjectRow { get; set; }
        public virtual ProjectRow FatherProjectRow { get; set; }

        #endregion

            


    }
}
