using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class IterField : BaseEntity
    {
        private int? _iterFieldDefinitionId;
        private int _projectId;

        public int? IterFieldDefinitionId
        {
            get { return _iterFieldDefinitionId; }
            set { SetProperty(ref _iterFieldDefinitionId, value, nameof(IterFieldDefinitionId)); }
        }

        public int ProjectId
        {
            get { return _projectId; }
            set { SetProperty(ref _projectId, value, nameof(ProjectId)); }
        }

        public virtual IterFieldDefinition IterFieldDefinition { get; set; }
        public virtual Project Project { get; set; }
    }
}
