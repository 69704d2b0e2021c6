/*
 * Holds the values of one checklist row. It carries no id of a parent checklist, so its owner is
 * known only through the CheckListRows collection that contains it.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One row of a checklist: a description with the product and quantity it needs.
    /// </summary>
    public class CheckListRow : BaseEntity
    {
        /// <summary>
        /// Non-nullable position that is 0 on a new row; nothing here keeps indexes unique or
        /// contiguous.
        /// </summary>
        private int _index;
        private int? _productId;
        private string _description;
        /// <summary>
        /// A nullable whole number, unlike the decimal quantities in other entities.
        /// </summary>
        private int? _quantity;

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }
    }
}
