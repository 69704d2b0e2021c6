using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class IncidentHiddenCost : BaseEntity
    {
        private string _description;
        private int _incidentId;
        private decimal? _cost;

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int IncidentId
        {
            get { return _incidentId; }
            set { SetProperty(ref _incidentId, value, nameof(IncidentId)); }
        }

        public decimal? Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value, nameof(Cost)); }
        }
    }
}
