/*
 * Drives the reservation rows dynamic report by holding a status choice, a date range and product
 * category and group filters. GetCustomQuery writes these into the report SQL by replacing "SET
 * @Name = NULL" placeholders. The constructor queries DbContext straight away to label the three
 * status choices from resource keys, while the category and group combo sources load on first read
 * and are then cached. Status Open and Closed map to @IsClosed values 0 and 1, and Both leaves the
 * NULL in place. Filter validation always passes, and each validation tick refreshes whether the
 * Crystal export command can run.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaReports.ReservationRowsReport
{
    /// <inheritdoc />
    internal class ReservationRowsReportViewModel : BaseDynaReportViewModel
    {
        #region Filters
        /// <summary>
        /// Gets or sets <see cref="StatusFilter"/>
        /// </summary>
        public StatusFilter Status { get; set; } = StatusFilter.Both;

        #endregion

        #region Ctor
        /// <inheritdoc />
        public ReservationRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The array has a fixed order: index 0 is Open, 1 is Closed and 2 is Both. Each label
            // comes from the first filter combo item whose lowercased resource key contains the
            // given text, resolved through App.Resources.
            StatusFilterComboItems = new Tuple<StatusFilter, string>[3];

            IQueryable<ComboBoxItem> items = DbContext.ComboBoxItems
                .Include(x => x.ComboBox)
                .Where(x => x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters");

            //Open
            StatusFilterComboItems[0] = new Tuple<StatusFilter, string>(StatusFilter.Open, App.Resources.GetByKey(items.Where(x => x.NameResourceKey.ToLower().Contains("open")).FirstOrDefault().NameResourceKey));
            //Closed
            StatusFilterComboItems[1] = new Tuple<StatusFilter, string>(StatusFilter.Closed, App.Resources.GetByKey(items.Where(x => x.NameResourceKey.ToLower().Contains("closed")).FirstOrDefault().NameResourceKey));
            //Closed and Open
            StatusFilterComboItems[2] = new Tuple<StatusFilter, string>(StatusFilter.Both, App.Resources.GetByKey(items.Where(x => x.NameResourceKey.ToLower().Contains("closedandopen")).FirstOrDefault().NameResourceKey));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// These dates are not checked against each other, so any pair is written into the query
        /// exactly as set.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
            }
        }

        private int? _productGroupId;

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
            }
        }

        #endregion

        #region Comboboxes
        /// <summary>
        /// Gets or sets the combo items for <see cref="Status"/>
        /// </summary>
        public Tuple<StatusFilter, string>[] StatusFilterComboItems { get; set; }

        private Dictionary<int, string> _productCategoryComboItems;

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                // Non-deleted categories keyed by id, loaded from DbContext once on first read and
                // reused afterwards.
                if (_productCategoryComboItems == null)
                {
                    _productCategoryComboItems = DbContext.ProductCategories
                        .Where(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Loaded and cached the same way as the category items, from non-deleted
                    // product groups.
                    _productGroupComboItems = DbContext.ProductGroups
                        .Where(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                return _productGroupComboItems;
            }
        }
        #endregion

        #region Methods
        /// <inheritdoc />
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);

            // Both makes no replacement, which leaves @IsClosed as NULL.
            if (Status == StatusFilter.Open)
                sb.Replace("SET @IsClosed = NULL", "SET @IsClosed = 0");
            else if (Status == StatusFilter.Closed)
                sb.Replace("SET @IsClosed = NULL", "SET @IsClosed = 1");

            if (StartDate != null)
            {
                // Uses the same dd-MM-yyyy text that CONVERT style 105 expects; a null date leaves
                // its placeholder as NULL.
                string startDateString = "CONVERT(datetime, '" + (StartDate.Value.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateString);
            }
            if (EndDate != null)
            {
                string endDateString = "CONVERT(datetime, '" + (EndDate.Value.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateString);
            }

            // Category and group ids are written straight into the SQL text when set; a null or
            // zero id keeps NULL.
            if (!ProductCategoryId.IsNullOrZero())
            {
                sb.Replace("SET @ProductCategoryId = NULL", $"SET @ProductCategoryId = {ProductCategoryId}");
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                sb.Replace("SET @ProductGroupId = NULL", $"SET @ProductGroupId = {ProductGroupId}");
            }

            return sb.ToString();
        }
        #endregion

        #region Validation

        /// <inheritdoc />
        public override Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on each tick makes bound controls ask again whether export
            // may run, before the base tick handling continues.
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <inheritdoc />
        public override bool ValidateFilter() => true;

        #endregion

        #region Exposed Nested Types
        /// <summary>
        /// Both is the default value of Status.
        /// </summary>
        public enum StatusFilter
        {
            Open,
            Closed,
            Both
        }
        #endregion
    }
}
