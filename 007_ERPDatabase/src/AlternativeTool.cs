using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AlternativeTool : BaseEntity
    {
        private int? _otherToolId;
        private int? _toolId;

        public int? OtherToolId
        {
            get { return _otherToolId; }
            set { SetProperty(ref _otherToolId, value, nameof(OtherToolId)); }
        }

        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value, nameof(ToolId)); }
        }

        public virtual Tool Tool { get; set; }
    }
}
