/*
 * A waste reason carries its own code, an external code, a description, an integer type and a
 * default flag. Each is kept in a private field and written only through the base entity's
 * SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A reason for waste, with its codes, type and default flag.
    /// </summary>
    public class WasteReason : BaseEntity
    {
        private string _code;
        private string _description;
        private string _externalCode;
        private bool _isDefault;
        private int _type;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        /// <summary>
        /// A plain flag: the class sets no rule on how many reasons may carry it.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }
    }
}
