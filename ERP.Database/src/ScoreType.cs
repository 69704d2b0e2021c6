/*
 * Describes a score type as stored strings, a default flag and an optional product id, with every
 * write routed through the SetProperty call.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A crease or score type with its code, colour and product.
    /// </summary>
    public class ScoreType : BaseEntity
    {
        private string _code;
        private string _color;
        private string _description;
        private string _externalCode;
        /// <summary>
        /// A plain flag. Nothing here stops several score types from being default at once or
        /// clears the flag on the others.
        /// </summary>
        private bool _isDefault;
        /// <summary>
        /// Nullable, and there is no Product navigation property, so the link exists only as this
        /// id.
        /// </summary>
        private int? _productId;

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

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }
        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

    }
}
