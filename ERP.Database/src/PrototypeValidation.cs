/*
 * A lookup entry for prototype validation kinds. It holds a code and a description, and owns the
 * PrototypeValidationRules that belong to it. A Prototype refers to one of these through its
 * PrototypeValidationId. Properties store their values through SetProperty, and the constructor
 * starts the entry as not deleted with an empty rules collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class PrototypeValidation : BaseEntity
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
        
        public PrototypeValidation()
        {
            IsDeleted = false;

            // Created here so that rules can be added to a new validation without a null check; as
            // an ObservableCollection it raises change notifications on add and remove.
            PrototypeValidationRules = new ObservableCollection<PrototypeValidationRule>();
        }

        #region Collections

    	/// <summary>
    	/// The setter is public, so the whole rules collection can be replaced; code holding the
    	/// earlier instance keeps seeing the old contents.
    	/// </summary>
    	public virtual ObservableCollection<PrototypeValidationRule> PrototypeValidationRules { get; set; }

    	#endregion

        #region Parent Properties


        #endregion

            


    }
}
