using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Rate : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal? _riskAmount;
        private decimal? _riskPercentage;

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

        public decimal? RiskAmount
        {
            get { return _riskAmount; }
            set { SetProperty(ref _riskAmount, value, nameof(RiskAmount)); }
        }

        public decimal? RiskPercentage
        {
            get { return _riskPercentage; }
            set { SetProperty(ref _riskPercentage, value, nameof(RiskPercentage)); }
        }
    }
}
