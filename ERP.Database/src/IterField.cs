/*
 * Stores one project's value for an iter field as two keys with matching virtual navigations, each
 * key written through the SetProperty inherited from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The value of one field of an iter for one project.
    /// </summary>
    public class IterField : BaseEntity
    {
        /// <summary>
        /// Nullable, unlike _projectId, so a value can lack a definition but not a project.
        /// </summary>
        private int? _iterFieldDefinitionId;
        private int _projectId;

        public int? IterFieldDefinitionId
        {
            get { return _iterFieldDefinitionId; }
            set { SetProperty(ref _iterFieldDefinitionId, value); }
        }

        public int ProjectId
        {
            get { return _projectId; }
            set { SetProperty(ref _projectId, value); }
        }

        public virtual IterFieldDefinition IterFieldDefinition { get; set; }
        public virtual Project Project { get; set; }
    }
}
