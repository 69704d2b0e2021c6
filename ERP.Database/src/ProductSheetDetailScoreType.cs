/*
 * Links one product sheet detail to one score type and stores an integer value and a sequence
 * number for that pairing. It is the item type of ProductSheetDetail.ProductSheetDetailScoreTypes.
 * ProductSheetDetailId and the ProductSheetDetail navigation lead back to that owner, while
 * ScoreTypeId and ScoreType name the type. Setters pass through the inherited SetProperty with the
 * property name as a string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace ERP.Database
{
    public class ProductSheetDetailScoreType : BaseEntity
    {


        public ProductSheetDetailScoreType()
        {
            IsDeleted = false;


        }


        #region Attributes
        private int _id;
        private int _productSheetDetailId;
        private int _scoreTypeId;
        private int _value;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _sequence;

        #endregion

        #region Properties
        public override int Id
        {
            get { return _id; }
            set { SetProperty<int>(ref _id, value, "Id"); }
        }

        public int ProductSheetDetailId
        {
            get { return _productSheetDetailId; }
            set { SetProperty<int>(ref _productSheetDetailId, value, "ProductSheetDetailId"); }
        }

        public int ScoreTypeId
        {
            get { return _scoreTypeId; }
            set { SetProperty<int>(ref _scoreTypeId, value, "ScoreTypeId"); }
        }

        /// <summary>
        /// Value is an int, not a nullable one, so an entry with no value set reads 0 rather than
        /// null.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set { SetProperty<int>(ref _value, value, "Value"); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty<bool>(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty<DateTime>(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty<DateTime>(ref _updatedAt, value, "UpdatedAt"); }
        }
        /// <summary>
        /// Sequence is stored as given; nothing here keeps it unique or contiguous among the
        /// entries of one detail.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty<int>(ref _sequence, value, "Sequence"); }
        }

        public virtual ScoreType ScoreType { get; set; }
        public virtual ProductSheetDetail ProductSheetDetail { get; set; }

        #endregion


    }
}
