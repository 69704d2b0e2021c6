using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a tool to another tool that may stand in for it.
    /// </summary>
    public class AlternativeTool : BaseEntity
    {
        private int? _otherToolId;
        private int? _toolId;

        public int? OtherToolId
        {
            get { return _otherToolId; }
            set { SetProperty(ref _otherToolId, value); }
        }

        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        public virtual Tool Tool { get; set; }
    }
}
