using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AlternativeStereoDefinition : BaseEntity
    {
        private int? _otherStereoDefinitionId;

        public int? OtherStereoDefinitionId
        {
            get { return _otherStereoDefinitionId; }
            set { SetProperty(ref _otherStereoDefinitionId, value, nameof(OtherStereoDefinitionId)); }
        }
    }
}
