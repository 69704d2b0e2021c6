using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustment : BaseEntity
    {
        private int? _fluteDefinitionId;
        private int _fefcoBoxId;

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value, nameof(FluteDefinitionId)); }
        }

        public int FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value, nameof(FefcoBoxId)); }
        }
    }
}
