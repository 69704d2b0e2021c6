/*
 * Stores one hidden cost line of an incident: a description, the owning IncidentId and an optional
 * amount. Its setters go through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A hidden cost of an incident, with its description and amount.
    /// </summary>
    public class IncidentHiddenCost : BaseEntity
    {
        private string _description;
        private int _incidentId;
        /// <summary>
        /// Cost is nullable, so a line without an amount stays null rather than 0. A sum over these
        /// lines has to treat null explicitly.
        /// </summary>
        private decimal? _cost;

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int IncidentId
        {
            get { return _incidentId; }
            set { SetProperty(ref _incidentId, value); }
        }

        public decimal? Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }
    }
}
