using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// The purchase limit usage of a user: accounted and not accounted documents, amounts and percentages.
    /// </summary>
    public class PurchaseLimitItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal? AccountedAmount { get; set; }
        public int? AccountedDocumentsNumber { get; set; }
        public decimal? AccountedPercentage { get; set; }
        public decimal? NotAccountedAmount { get; set; }
        public int? NotAccountedDocumentsNumber { get; set; }
        public decimal? NotAccountedPercentage { get; set; }
        public decimal? TotalAmount { get; set; }
        public int? TotalDocuments { get; set; }
        public decimal? TotalPercentage { get; set; }
        public int? UserId { get; set; }
        public string Username { get; set; }
        public int Type { get; set; }
        public decimal? Limit { get; set; }

        /// <summary>
        /// The limit's period (PurchaseLimitType) in the current UI culture.
        /// </summary>
        public string TypeString => Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("PurchaseLimitType." + Enum.GetName(typeof(PurchaseLimitType), this.Type));
    }
}
