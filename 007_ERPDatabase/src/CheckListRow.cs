using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CheckListRow : BaseEntity
    {
        private int _index;
        private int? _productId;
        private string _description;
        private int? _quantity;

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value, nameof(Index)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }
    }
}
