/*
 * Joins one product transaction to one container, holding both keys as plain ints together with
 * the soft-delete flag and creation and update times. The ProductTransaction and Container
 * navigations mirror ProductTransactionId and ContainerId. Every scalar setter runs through the
 * inherited SetProperty with the property's name as a string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Net.NetworkInformation;

namespace ERP.Database
{
    public class ProductTransactionContainer : BaseEntity
    {
        public ProductTransactionContainer()
        {
            IsDeleted = false;
        }
        #region Attributes
        private int _id;
        private int _productTransactionId;
        private int _containerId;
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

        /// <summary>
        /// Both keys are non-nullable ints, so every row carries a number for each; left unset,
        /// each reads 0.
        /// </summary>
        public int ProductTransactionId
        {
            get { return _productTransactionId; }
            set { SetProperty<int>(ref _productTransactionId, value, "ProductTransactionId"); }
        }

        public int ContainerId
        {
            get { return _containerId; }
            set { SetProperty<int>(ref _containerId, value, "ContainerId"); }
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
        /// The navigations are plain auto-properties, so assigning Container here does not update
        /// ContainerId in this class.
        /// </summary>
        public virtual Container Container { get; set; }
        public virtual ProductTransaction ProductTransaction { get; set; }

        #endregion


    }
}
