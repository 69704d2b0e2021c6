/*
 * Holds one status code with its description, an optional link to a BomStatus and three flags, and
 * every value is assigned through SetProperty of BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A status of a tool or stereo definition, with the BOM status it gives and its flags.
    /// </summary>
    public class SystemStatus : BaseEntity
    {
        /// <summary>
        /// Nullable, so a status may have no BOM status. The BomStatus navigation is a separate
        /// property and is not updated here when this id changes.
        /// </summary>
        private int? _bomStatusId;
        private string _code;
        private string _description;
        private bool _isAvailable;
        /// <summary>
        /// A plain bool per row, and nothing here limits how many statuses are marked default.
        /// </summary>
        private bool _isDefault;
        private bool _shouldNotify;

        public int? BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value); }
        }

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

        public bool IsAvailable
        {
            get { return _isAvailable; }
            set { SetProperty(ref _isAvailable, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public bool ShouldNotify
        {
            get { return _shouldNotify; }
            set { SetProperty(ref _shouldNotify, value); }
        }

        public virtual BomStatus BomStatus { get; set; }
    }
}
