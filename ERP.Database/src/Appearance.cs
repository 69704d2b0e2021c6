/*
 * Entity with a code, a description and a default flag, each set through the base class's
 * SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An appearance (surface finish) with its code and description.
    /// </summary>
    public class Appearance : BaseEntity
    {
        private string _code;
        private string _description;
        private bool _isDefault;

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

        /// <summary>
        /// Nothing in this class stops more than one appearance being marked as the default.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }
    }
}
