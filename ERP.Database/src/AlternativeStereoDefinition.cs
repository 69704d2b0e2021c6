using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a stereo definition to another one that may stand in for it.
    /// </summary>
    public class AlternativeStereoDefinition : BaseEntity
    {
        private int? _otherStereoDefinitionId;
        private int? _stereoDefinitionId;

        public int? OtherStereoDefinitionId
        {
            get { return _otherStereoDefinitionId; }
            set { SetProperty(ref _otherStereoDefinitionId, value); }
        }

        public int? StereoDefinitionId
        {
            get { return _stereoDefinitionId; }
            set { SetProperty(ref _stereoDefinitionId, value); }
        }

        public virtual StereoDefinition StereoDefinition { get; set; }
        public virtual StereoDefinition OtherStereoDefinition { get; set; }
    }
}
