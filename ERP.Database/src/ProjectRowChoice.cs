/*
 * Stores a link from one project row to a next row. Along with the link, it records an iter field
 * definition, a string value and an operator id. ProjectRow holds two collections of this type,
 * matching the two row references here (ProjectRow and NextProjectRow). All scalar properties
 * store their values through SetProperty.
 */
using System;

namespace ERP.Database
{
    public class ProjectRowChoice : BaseEntity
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
        
        private int _iterFieldDefinitionId;
        /// <summary>
        /// IterFieldDefinitionId pairs with the IterFieldDefinition navigation property; it is
        /// non-nullable, so every choice names a field definition.
        /// </summary>
        public int IterFieldDefinitionId 
        { 
        	get 
        	{ 
        		return _iterFieldDefinitionId;
        	}
        	set
        	{
                SetProperty(ref _iterFieldDefinitionId, value);
            }
        }
        
        private string _value;
        /// <summary>
        /// Value is kept as a string whatever the field definition is. Any conversion or comparison
        /// of this value happens outside this class.
        /// </summary>
        public string Value 
        { 
        	get 
        	{ 
        		return _value;
        	}
        	set
        	{
                SetProperty(ref _value, value);
            }
        }
        
        private int _operatorId;
        /// <summary>
        /// OperatorId pairs with OperatorIdComboBoxItem and is required (non-nullable).
        /// </summary>
        public int OperatorId 
        { 
        	get 
        	{ 
        		return _operatorId;
        	}
        	set
        	{
                SetProperty(ref _operatorId, value);
            }
        }
        
        private int _nextProjectRowId;
        /// <summary>
        /// NextProjectRowId is non-nullable, so every choice names a target row (0 until it is
        /// set).
        /// </summary>
        public int NextProjectRowId 
        { 
        	get 
        	{ 
        		return _nextProjectRowId;
        	}
        	set
        	{
                SetProperty(ref _nextProjectRowId, value);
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
        
        public ProjectRowChoice()
        {

            IsDeleted = false; 
        }

        #region Collections


        #endregion

        #region Parent Properties

        public virtual ProjectRow ProjectRow { get; set; }
        public virtual IterFieldDefinition IterFieldDefinition { get; set; }
        public virtual ComboBoxItem OperatorIdComboBoxItem { get; set; }
        /// <summary>
        /// ProjectRow and NextProjectRow share a type. Only ProjectRowId and NextProjectRowId tell
        /// the origin row from the target row.
        /// </summary>
        public virtual ProjectRow NextProjectRow { get; set; }

        #endregion

            


    }
}
