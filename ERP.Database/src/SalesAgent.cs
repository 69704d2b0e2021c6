/*
 * Holds a sales agent's code, descriptions, email, commission, RappresentationPercentage, optional
 * transport deduction, optional validity dates and optional cost ids. It also owns the commission
 * adjustments that apply to the agent.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A sales agent: commission, representation percentage, transport deduction and validity, with its adjustments.
    /// </summary>
    public class SalesAgent : BaseEntity
    {
        private string _code;
        /// <summary>
        /// Commission is a required decimal, so a new agent reads 0 until it is set.
        /// </summary>
        private decimal _commission;
        private string _description;
        private string _email;
        /// <summary>
        /// Stored as a decimal here, while SalesAgentCommissionAdjustment holds a field of the same
        /// name as int?.
        /// </summary>
        private decimal _rappresentationPercentage;
        private decimal? _transportDeduction;
        /// <summary>
        /// Both dates are nullable, and nothing in this class checks that EffectiveDate comes
        /// before ExpirationDate.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private string _externalCode;
        /// <summary>
        /// MaxCostId and MinCostId are optional ids with no navigation properties.
        /// </summary>
        private int? _maxCostId;
        private int? _minCostId;

        /// <summary>
        /// Creates the adjustments collection so a new agent starts with an empty, non-null list.
        /// </summary>
        public SalesAgent()
        {
            SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public decimal Commission
        {
            get { return _commission; }
            set { SetProperty(ref _commission, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public decimal RappresentationPercentage
        {
            get { return _rappresentationPercentage; }
            set { SetProperty(ref _rappresentationPercentage, value); }
        }

        public decimal? TransportDeduction
        {
            get { return _transportDeduction; }
            set { SetProperty(ref _transportDeduction, value); }
        }

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public int? MaxCostId
        {
            get { return _maxCostId; }
            set { SetProperty(ref _maxCostId, value); }
        }

        public int? MinCostId
        {
            get { return _minCostId; }
            set { SetProperty(ref _minCostId, value); }
        }

        /// <summary>
        /// Can be replaced through the public setter, including with null.
        /// </summary>
        public virtual ObservableCollection<SalesAgentCommissionAdjustment> SalesAgentCommissionAdjustments { get; set; }
    }
}
