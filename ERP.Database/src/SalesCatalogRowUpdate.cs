/*
 * Records one percentage change to a sales price row as a plain data entity. Every property keeps
 * its value in a private field and writes through the SetProperty call, and the class itself
 * computes nothing. Only the original row id is required. The final row id, the user, the date and
 * the percentage may all be null, so a record may name an original row and no final row.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A change of sales price rows by a percentage: the original and the new row, by which user and when.
    /// </summary>
    public class SalesCatalogRowUpdate : BaseEntity
    {
        private DateTime? _date;
        private int _originalSalesCatalogRowId;
        private int? _userId;
        private string _description1;
        private string _description2;
        private string _description3;
        private int? _finalSalesCatalogRowId;
        /// <summary>
        /// The percentage is stored as given, and nothing here applies it to a price. Null is kept
        /// as a separate state from 0.
        /// </summary>
        private decimal? _incrementPercentage;

        public DateTime? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int OriginalSalesCatalogRowId
        {
            get { return _originalSalesCatalogRowId; }
            set { SetProperty(ref _originalSalesCatalogRowId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        public int? FinalSalesCatalogRowId
        {
            get { return _finalSalesCatalogRowId; }
            set { SetProperty(ref _finalSalesCatalogRowId, value); }
        }

        public decimal? IncrementPercentage
        {
            get { return _incrementPercentage; }
            set { SetProperty(ref _incrementPercentage, value); }
        }

        /// <summary>
        /// These navigation properties are not tied to OriginalSalesCatalogRowId and
        /// FinalSalesCatalogRowId inside this class: setting an id leaves the matching object
        /// unchanged, and setting an object leaves the id unchanged.
        /// </summary>
        public virtual SalesCatalogRow FinalSalesCatalogRow { get; set; }
        public virtual SalesCatalogRow OriginalSalesCatalogRow { get; set; }
    }
}
