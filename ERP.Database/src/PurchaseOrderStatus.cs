/*
 * Holds one purchase order status as four values: code, colour, description and a default flag.
 * Each value sits in a private field that is written only through the base class's SetProperty.
 * Nothing here checks that at most one status has the default flag set.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A purchase order status with its code, colour and default flag.
    /// </summary>
    public class PurchaseOrderStatus : BaseEntity
    {
        private string _code;
        private string _color;
        private string _description;
        private bool _isDefault;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }
    }
}
