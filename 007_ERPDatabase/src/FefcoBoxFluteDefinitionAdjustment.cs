using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustment : BaseEntity
    {
        private int? _fluteDefinitionId;

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value, nameof(FluteDefinitionId)); }
        }
    }
}
