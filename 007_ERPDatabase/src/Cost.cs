using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Cost : BaseEntity
    {
        private string _code;
        private string _description;
        private string _nameResourceKey;
        private int? _bomId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public virtual Bom Bom { get; set; }
    }
}
