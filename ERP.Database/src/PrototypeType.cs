/*
 * A lookup entry for prototype types. It holds a code, a description and an integer BomType, and
 * it also offers two read-only calculated properties. QualityTypes turns the BomType into the list
 * of QualityType values the type allows. All stored properties use SetProperty.
 */
using System;
using System.Collections.Generic;

namespace ERP.Database
{
    public class PrototypeType : BaseEntity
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
        
        private int _bomType;
        /// <summary>
        /// BomType is a plain int. QualityTypes below treats the value 2 as a special case and
        /// every other value alike.
        /// </summary>
        public int BomType 
        { 
        	get 
        	{ 
        		return _bomType;
        	}
        	set
        	{
                SetProperty(ref _bomType, value);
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
        
        public PrototypeType()
        {
            IsDeleted = false; 
        }

        #region Collections


        #endregion

        #region Parent Properties


        #endregion

            


    	#region Calculated Properties
    	
    	
                /// <summary>
                /// Returns BomType unchanged, as a read-only view of the same number.
                /// </summary>
                public int BomTypeNumeric 
        {
        	get
        	{
        		return BomType;
        	}
        }
        /// <summary>
        /// Builds a new list on every read, so changes made to a returned list are not kept. For
        /// example, BomType 2 gives [Bag]; BomType 1, or the default 0, gives [CorrugatedSheet,
        /// FoldingCarton].
        /// </summary>
        public List<QualityType> QualityTypes 
        {
        	get
        	{
        		if(BomType == 2)
        		{
        			return new List<QualityType>() 
        			{ 
        				QualityType.Bag
        			};
        		}
        		else 
        		{
        			return new List<QualityType>() 
        			{ 
        				QualityType.CorrugatedSheet,
        				QualityType.FoldingCarton
        			};
        		}
        	}
        }

    	#endregion 

    }
}
