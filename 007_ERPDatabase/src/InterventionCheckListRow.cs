using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class InterventionCheckListRow : BaseEntity
    {
        private string _description;
        private int _index;
        private bool _isChecked;
        private bool? _isFailed;
        private int? _productId;
        private int? _quantity;
        private int? _interventionCheckListId;

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value, nameof(Index)); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value, nameof(IsChecked)); }
        }

        public bool? IsFailed
        {
            get { return _isFailed; }
            set { SetProperty(ref _isFailed, value, nameof(IsFailed)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? InterventionCheckListId
        {
            get { return _interventionCheckListId; }
            set { SetProperty(ref _interventionCheckListId, value, nameof(InterventionCheckListId)); }
        }

        public virtual Product Product { get; set; }
    }
}
