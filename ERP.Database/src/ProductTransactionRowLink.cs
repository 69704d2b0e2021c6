/*
 * Records one typed link between two product transaction rows: the two ids name the rows, LinkType
 * gives the kind of link, and the two navigation properties carry the row objects. Both ids are
 * non-nullable, so a link always names two rows, each 0 until set.
 */
using System;

namespace ERP.Database
{
    public class ProductTransactionRowLink : BaseEntity
    {
        public ProductTransactionRowLink()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private int _productTransactionRowId;
        public int ProductTransactionRowId { get { return _productTransactionRowId; } set { SetProperty<int>(ref _productTransactionRowId, value); } }

        private int _linkedProductTransactionRowId;
        /// <summary>
        /// Nothing here stops both ids from being equal, or the same pair from being recorded twice
        /// with different link types.
        /// </summary>
        public int LinkedProductTransactionRowId { get { return _linkedProductTransactionRowId; } set { SetProperty<int>(ref _linkedProductTransactionRowId, value); } }

        private LinkType _linkType;
        public LinkType LinkType { get { return _linkType; } set { SetProperty<LinkType>(ref _linkType, value); } }
        
        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }

        #endregion Properties

        #region Navigation Properties

        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
        public virtual ProductTransactionRow LinkedProductTransactionRow { get; set; }
        #endregion Navigation Properties
    }
}
