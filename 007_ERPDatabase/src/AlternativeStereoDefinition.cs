using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AlternativeStereoDefinition : BaseEntity
    {
        private int? _otherStereoDefinitionId;
        private int? _stereoDefinitionId;

        public int? OtherStereoDefinitionId
        {
            get { return _otherStereoDefinitionId; }
            set { SetProperty(ref _otherStereoDefinitionId, value, nameof(OtherStereoDefinitionId)); }
        }

        public int? StereoDefinitionId
        {
            get { return _stereoDefinitionId; }
            set { SetProperty(ref _stereoDefinitionId, value, nameof(StereoDefinitionId)); }
        }

        public virtual StereoDefinition StereoDefinition { get; set; }
        public virtual StereoDefinition OtherStereoDefinition { get; set; }
    }
}
