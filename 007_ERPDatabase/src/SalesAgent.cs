using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SalesAgent : BaseEntity
    {
        private string _code;
        private decimal _commission;
        private string _description;
        private string _email;
        private decimal _rappresentationPercentage;
        private decimal? _transportDeduction;

        public SalesAgent()
        {
            SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public decimal Commission
        {
            get { return _commission; }
            set { SetProperty(ref _commission, value, nameof(Commission)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value, nameof(Email)); }
        }

        public decimal RappresentationPercentage
        {
            get { return _rappresentationPercentage; }
            set { SetProperty(ref _rappresentationPercentage, value, nameof(RappresentationPercentage)); }
        }

        public decimal? TransportDeduction
        {
            get { return _transportDeduction; }
            set { SetProperty(ref _transportDeduction, value, nameof(TransportDeduction)); }
        }

        public virtual ObservableCollection<SalesAgentCommissionAdjustment> SalesAgentCommissionAdjustments { get; set; }
    }
}
