/*
 * Holds one product status as a code, a description and an IsDefault flag, alongside the
 * soft-delete flag and creation and update times. Each setter stores its value through the
 * inherited SetProperty, naming the property as a string, so a rename must update that literal.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ERP.Database
{
    public class ProductStatus : BaseEntity
    {
        public ProductStatus()
        {
            IsDeleted = false;

        }


        #region Attributes
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private bool _isDefault;

        #endregion

        #region Properties
        public override int Id
        {
            get { return _id; }
            set { SetProperty<int>(ref _id, value, "Id"); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty<string>(ref _code, value, "Code"); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty<string>(ref _description, value, "Description"); }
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
        /// IsDefault is a per-row flag; nothing in this class stops several statuses from having it
        /// set at once, so any single default must be kept by the code that saves them.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty<bool>(ref _isDefault, value, "IsDefault"); }
        }

        #endregion


    }
}
