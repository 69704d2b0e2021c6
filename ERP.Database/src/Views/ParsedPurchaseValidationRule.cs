using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A purchase validation rule as a user and the level of approval they give.
    /// </summary>
    public class ParsedPurchaseValidationRule : BaseViewItem
    {
        public override int Id { get; set; }
        public int? UserId { get; set; }

        /// <summary>
        /// Step of the rule in an applicant's validation sequence (1 = the first approver above the applicant);
        /// set when the sequence is built, not a column of the view.
        /// </summary>
        public int Level { get; set; }
    }
}
