using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SystemStatus : BaseEntity
    {
        private int? _bomStatusId;
        private string _code;
        private string _description;
        private bool _isAvailable;
        private bool _isDefault;
        private bool _shouldNotify;

        public int? BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value, nameof(BomStatusId)); }
        }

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

        public bool IsAvailable
        {
            get { return _isAvailable; }
            set { SetProperty(ref _isAvailable, value, nameof(IsAvailable)); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value, nameof(IsDefault)); }
        }

        public bool ShouldNotify
        {
            get { return _shouldNotify; }
            set { SetProperty(ref _shouldNotify, value, nameof(ShouldNotify)); }
        }

        public virtual BomStatus BomStatus { get; set; }
    }
}
