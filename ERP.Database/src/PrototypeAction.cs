/*
 * Records a piece of work on a prototype by a user. It stores a required start time, an optional
 * end time, a concluded flag, and the owning Prototype, both by PrototypeId and by navigation
 * property. Each property stores its value through SetProperty, and the constructor starts the
 * action as not concluded and not deleted.
 */
using System;

namespace ERP.Database
{
    public class PrototypeAction : BaseEntity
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
        
        private bool _isConcluded;
        public bool IsConcluded 
        { 
        	get 
        	{ 
        		return _isConcluded;
        	}
        	set
        	{
                SetProperty(ref _isConcluded, value);
            }
        }
        
        private System.DateTime _workStart;
        /// <summary>
        /// WorkStart is required, while WorkEnd is nullable, so an action can be open. No check
        /// here keeps WorkEnd after WorkStart, and IsConcluded is not tied to WorkEnd being set.
        /// </summary>
        public System.DateTime WorkStart 
        { 
        	get 
        	{ 
        		return _workStart;
        	}
        	set
        	{
                SetProperty(ref _workStart, value);
            }
        }
        
        private System.DateTime? _workEnd;
        public System.DateTime? WorkEnd 
        { 
        	get 
        	{ 
        		return _workEnd;
        	}
        	set
        	{
                SetProperty(ref _workEnd, value);
            }
        }
        
        private int _userId;
        /// <summary>
        /// UserId has no matching navigation property in this class and reads 0 until set.
        /// </summary>
        public int UserId 
        { 
        	get 
        	{ 
        		return _userId;
        	}
        	set
        	{
                SetProperty(ref _userId, value);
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
        
        private int _prototypeId;
        /// <summary>
        /// PrototypeId is non-nullable, so each action belongs to exactly one prototype.
        /// </summary>
        public int PrototypeId 
        { 
        	get 
        	{ 
        		return _prototypeId;
        	}
        	set
        	{
                SetProperty(ref _prototypeId, value);
            }
        }
        
        public PrototypeAction()
        {
            IsConcluded = false; 

            IsDeleted = false; 
        }

        #region Collections


        #endregion

        #region Parent Properties

        public virtual Prototype Prototype { get; set; }

        #endregion

            


    }
}
