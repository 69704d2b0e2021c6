/*
 * Stores a cost item's code, description and resource key, plus an optional link to a Bom by both
 * id and navigation property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A cost item of an estimate, with its code and description.
    /// </summary>
    public class Cost : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// A key string kept apart from Description; this class does not resolve it to any text.
        /// </summary>
        private string _nameResourceKey;
        /// <summary>
        /// Nullable, so a cost need not belong to a Bom; Bom is the matching object.
        /// </summary>
        private int? _bomId;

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

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public virtual Bom Bom { get; set; }
    }
}
