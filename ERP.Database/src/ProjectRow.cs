/*
 * Defines one row of a project as a data entity. A row has identifying and descriptive text, an
 * estimated duration, a department, an optional employee, a status and soft-delete and timestamp
 * fields. Every scalar property stores its value through the base class's SetProperty instead of
 * assigning the field directly. Rows link to each other in two ways: through ProjectRowHierarchy
 * records (father rows) and through ProjectRowChoice records (next rows). Recorded time entries
 * hang off the row as ProjectRowActualDuration items.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class ProjectRow : BaseEntity
    {
        private int _id;
        /// <summary>
        /// Overrides the base entity's Id. Keep the pattern used by every property in this class
        /// when adding new ones: a private field plus a setter that calls SetProperty.
        /// </summary>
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
        
        private int _projectId;
        /// <summary>
        /// ProjectId and IterId are plain foreign-key integers that sit beside the Project and Iter
        /// navigation properties. Nothing in this class keeps an id and its navigation property in
        /// step, so a caller that changes one must also update the other.
        /// </summary>
        public int ProjectId 
        { 
        	get 
        	{ 
        		return _projectId;
        	}
        	set
        	{
                SetProperty(ref _projectId, value);
            }
        }
        
        private int _iterId;
        public int IterId 
        { 
        	get 
        	{ 
        		return _iterId;
        	}
        	set
        	{
                SetProperty(ref _iterId, value);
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
        
        private string _title;
        public string Title 
        { 
        	get 
        	{ 
        		return _title;
        	}
        	set
        	{
                SetProperty(ref _title, value);
            }
        }
        
        private int _estimatedDuration;
        /// <summary>
        /// EstimatedDuration is a non-nullable int, so a new row reads 0 until it is set. No unit
        /// is defined in this class.
        /// </summary>
        public int EstimatedDuration 
        { 
        	get 
        	{ 
        		return _estimatedDuration;
        	}
        	set
        	{
                SetProperty(ref _estimatedDuration, value);
            }
        }
        
        private int _departmentId;
        /// <summary>
        /// DepartmentId is required (non-nullable), while EmployeeId below is nullable, so a row
        /// can exist without an assigned employee.
        /// </summary>
        public int DepartmentId 
        { 
        	get 
        	{ 
        		return _departmentId;
        	}
        	set
        	{
                SetProperty(ref _departmentId, value);
            }
        }
        
        private int? _employeeId;
        /// <summary>
        /// No Employee navigation property exists in this class to pair with this id.
        /// </summary>
        public int? EmployeeId 
        { 
        	get 
        	{ 
        		return _employeeId;
        	}
        	set
        	{
                SetProperty(ref _employeeId, value);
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
        
        private string _solutionDescription;
        public string SolutionDescription 
        { 
        	get 
        	{ 
        		return _solutionDescription;
        	}
        	set
        	{
                SetProperty(ref _solutionDescription, value);
            }
        }
        
        private int _activityStatusId;
        /// <summary>
        /// ActivityStatusId pairs with the ActivityStatus navigation property; as a non-nullable
        /// int it is 0 until assigned.
        /// </summary>
        public int ActivityStatusId 
        { 
        	get 
        	{ 
        		return _activityStatusId;
        	}
        	set
        	{
                SetProperty(ref _activityStatusId, value);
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
        
        public ProjectRow()
        {
            // Sets the soft-delete flag through the property setter, so even the initial value
            // passes through SetProperty.
            IsDeleted = false;

            // All five collections are created here so that code can add items to a fresh row
            // without checking for null. The setters are public, though, so a caller can still
            // replace a collection with null.
            ProjectRowHierarchies = new ObservableCollection<ProjectRowHierarchy>();
            ChildrenProjectRowHierarchies = new ObservableCollection<ProjectRowHierarchy>();
            
            ProjectRowChoices = new ObservableCollection<ProjectRowChoice>();
            PreviousProjectRowChoices = new ObservableCollection<ProjectRowChoice>();
            
            ProjectRowActualDurations = new ObservableCollection<ProjectRowActualDuration>();
        }

        #region Collections

    	/// <summary>
    	/// Both hierarchy collections hold ProjectRowHierarchy items. A hierarchy link carries two
    	/// row references, ProjectRow and FatherProjectRow, so a row can take part in a link from
    	/// either side.
    	/// </summary>
    	public virtual ObservableCollection<ProjectRowHierarchy> ProjectRowHierarchies { get; set; }
    	public virtual ObservableCollection<ProjectRowHierarchy> ChildrenProjectRowHierarchies { get; set; }
    	/// <summary>
    	/// Both choice collections hold ProjectRowChoice items. A choice carries two row
    	/// references, ProjectRow and NextProjectRow, so a row can appear as the origin or as the
    	/// target of a choice.
    	/// </summary>
    	public virtual ObservableCollection<ProjectRowChoice> ProjectRowChoices { get; set; }
    	public virtual ObservableCollection<ProjectRowChoice> PreviousProjectRowChoices { get; set; }


    	#endregion

        #region Parent Properties

        public virtual Project Project { get; set; }
        public virtual Iter Iter { get; set; }
        public virtual Department Department { get; set; }
        public virtual ActivityStatus ActivityStatus { get; set; }

        #endregion

    	/// <summary>
    	/// This collection is declared outside the Collections region but is still initialised in
    	/// the constructor, like the others.
    	/// </summary>
    	public virtual ObservableCollection<ProjectRowActualDuration> ProjectRowActualDurations { get; set; }
		



    }
}
