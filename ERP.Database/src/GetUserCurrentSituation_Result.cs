/*
 * Carries one user's purchase-limit situation: identifiers, the limit and its type, and document
 * counts, amounts and percentages split into accounted, not accounted and total, all stored
 * through BaseEntity's SetProperty. Three read-only properties turn the stored percentages into
 * progress levels from 1 to 4, and a fourth looks up a localized label for the limit type. These
 * derived properties read the current stored values on each access and are neither stored nor
 * passed to SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace ERP.Database
{
    public class GetUserCurrentSituation_Result : BaseEntity
    {
        /// <summary>
        /// The identifiers, Type and Limit are non-nullable and default to 0 when unassigned, while
        /// the counts, amounts and percentages below can be null.
        /// </summary>
        private int _userId;

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        private int _purchaseLimitId;

        public int PurchaseLimitId
        {
            get { return _purchaseLimitId; }
            set { SetProperty(ref _purchaseLimitId, value); }
        }

        private string _username;

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
        private int _type;

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }
        private decimal _limit;

        public decimal Limit
        {
            get { return _limit; }
            set { SetProperty(ref _limit, value); }
        }

        private int? _accountedDocumentsNumber;
        public int? AccountedDocumentsNumber
        {
            get { return _accountedDocumentsNumber; }
            set { SetProperty(ref _accountedDocumentsNumber, value); }
        }

        private decimal? _accountedAmount;

        public decimal? AccountedAmount
        {
            get { return _accountedAmount; }
            set { SetProperty(ref _accountedAmount, value); }
        }

        private int? _notAccountedDocumentsNumber;
        public int? NotAccountedDocumentsNumber
        {
            get { return _notAccountedDocumentsNumber; }
            set { SetProperty(ref _notAccountedDocumentsNumber, value); }
        }

        private decimal? _notAccountedAmount;

        public decimal? NotAccountedAmount
        {
            get { return _notAccountedAmount; }
            set { SetProperty(ref _notAccountedAmount, value); }
        }

        private int? _totalDocuments;
        public int? TotalDocuments
        {
            get { return _totalDocuments; }
            set { SetProperty(ref _totalDocuments, value); }
        }

        private decimal? _totalAmount;

        public decimal? TotalAmount
        {
            get { return _totalAmount; }
            set { SetProperty(ref _totalAmount, value); }
        }

        private decimal? _accountedPercentage;

        public decimal? AccountedPercentage
        {
            get { return _accountedPercentage; }
            set { SetProperty(ref _accountedPercentage, value); }
        }

        private decimal? _notAccountedPercentage;

        public decimal? NotAccountedPercentage
        {
            get { return _notAccountedPercentage; }
            set { SetProperty(ref _notAccountedPercentage, value); }
        }

        private decimal? _totalPercentage;

        public decimal? TotalPercentage
        {
            get { return _totalPercentage; }
            set { SetProperty(ref _totalPercentage, value); }
        }

        /// <summary>
        /// Builds a resource key from the PurchaseLimitType member name of Type, so a Type matching
        /// a member X gives the key PurchaseLimitType.X; if Type matches no member, Enum.GetName
        /// returns null and the key becomes just PurchaseLimitType., and GetString returns null
        /// when no resource has the key.
        /// </summary>
        public string TypeString
        {
            get { return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("PurchaseLimitType." + Enum.GetName(typeof(PurchaseLimitType), this.Type)); }
        }

        /// <summary>
        /// Tests thresholds from highest down: 100 or more gives 4, from 80 gives 3, from 50 gives
        /// 2, anything lower gives 1; for example 85 gives 3 and 49.9 gives 1. A null percentage
        /// fails every lifted comparison and so yields 1.
        /// </summary>
        public int TotalProgressLevel
        {
            get { return TotalPercentage >= 100 ? 4 : TotalPercentage >= 80 ? 3 : TotalPercentage >= 50 ? 2 : 1; }
        }

        /// <summary>
        /// Same thresholds and null handling, applied to the not-accounted percentage.
        /// </summary>
        public int NotAccountedProgressLevel
        {
            get { return NotAccountedPercentage >= 100 ? 4 : NotAccountedPercentage >= 80 ? 3 : NotAccountedPercentage >= 50 ? 2 : 1; }
        }

        /// <summary>
        /// Same thresholds applied to the accounted percentage; the three level properties repeat
        /// the cut-offs, so a change to one needs the same change in the others to keep them
        /// consistent.
        /// </summary>
        public int AccountedProgressLevel
        {
            get { return AccountedPercentage >= 100 ? 4 : AccountedPercentage >= 80 ? 3 : AccountedPercentage >= 50 ? 2 : 1; }
        }
    }
}
