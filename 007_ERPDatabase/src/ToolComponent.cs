using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ToolComponent : BaseEntity
    {
        private int _productId;
        private int? _toolId;

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value, nameof(ToolId)); }
        }

        public virtual Tool Tool { get; set; }
    }
}
