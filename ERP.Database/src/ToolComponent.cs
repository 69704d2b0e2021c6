using System;

namespace ERP.Database
{
    /// <summary>
    /// A product that is a component of a tool.
    /// </summary>
    public class ToolComponent : BaseEntity
    {
        private int _productId;
        private int? _toolId;

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        public virtual Tool Tool { get; set; }
    }
}
