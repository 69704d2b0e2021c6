/*
 * Describes one sheet size for a product: a width and a length as whole numbers, a quality
 * reference, and a list of score type entries owned by the sheet. ProductId and QualityId hold the
 * foreign key numbers, while Product and Quality hold the related objects.
 * ProductSheetDetailScoreType points back here through its own ProductSheetDetailId. All scalar
 * setters pass through the inherited SetProperty with the property name as a string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json.Linq;

namespace ERP.Database
{
    public class ProductSheetDetail : BaseEntity
    {
        public ProductSheetDetail()
        {
            IsDeleted = false;
            // Creating the collection up front means a new detail can take score type entries at
            // once without a null check; as an ObservableCollection it raises CollectionChanged on
            // each add or remove.
            ProductSheetDetailScoreTypes = new System.Collections.ObjectModel.ObservableCollection<ProductSheetDetailScoreType>();
        }
        #region Attributes
        private int _id;
        private int _productId;
        private int _sheetWidth;
        private int _sheetLength;
        private int _qualityId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;


        #endregion

        #region Properties
        public override int Id
        {
            get { return _id; }
            set { SetProperty<int>(ref _id, value, "Id"); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty<int>(ref _productId, value, "ProductId"); }
        }

        /// <summary>
        /// Width and length are plain ints with no range check, so zero or negative sizes are not
        /// refused here.
        /// </summary>
        public int SheetWidth
        {
            get { return _sheetWidth; }
            set { SetProperty<int>(ref _sheetWidth, value, "SheetWidth"); }
        }

        public int SheetLength
        {
            get { return _sheetLength; }
            set { SetProperty<int>(ref _sheetLength, value, "SheetLength"); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty<int>(ref _qualityId, value, "QualityId"); }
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
        public virtual Quality Quality { get; set; }
        public virtual Product Product { get; set; }

        public virtual System.Collections.ObjectModel.ObservableCollection<ProductSheetDetailScoreType> ProductSheetDetailScoreTypes { get; set; }
        #endregion


    }
}
