/*
 * Holds one rate: a code and description plus an optional risk amount and risk percentage. Each
 * value is written through SetProperty with its field by reference.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A rate with its code, description, risk amount and risk percentage.
    /// </summary>
    public class Rate : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// Both risk values are nullable and independent, so either, both or neither may be set.
        /// </summary>
        private decimal? _riskAmount;
        private decimal? _riskPercentage;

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

        public decimal? RiskAmount
        {
            get { return _riskAmount; }
            set { SetProperty(ref _riskAmount, value); }
        }

        public decimal? RiskPercentage
        {
            get { return _riskPercentage; }
            set { SetProperty(ref _riskPercentage, value); }
        }
    }
}
